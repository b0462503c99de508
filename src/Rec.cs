/*
 * Records the main camera to an MP4 or GIF file through NatCorder, optionally with microphone
 * audio, and then lets the user play, share or save the last clip. StartRecording deletes the
 * previous clip, starts a once-per-second countdown coroutine and creates the camera and audio
 * recorders. StopRecording, called by the user or by the countdown at the time limit, disposes
 * both recorders and stops NatCorder, whose callback stores the file path in a field and in
 * PlayerPrefs. Play, Share and SaveToGallery all act on that stored path, and Initialize must
 * supply Main before StartRecording is called.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using NatCorderU.Core;
using NatShareU;
using NatCorderU.Core.Recorders;
using NatCorderU.Core.Clocks;

public class Rec : MonoBehaviour
{
    private Main main;
    public GameObject buttonRec;
    public Text textTimer;
    /// <summary>
    /// Seconds shown on the timer; ResetTick sets it to 0, and each countdown step shows it and
    /// then adds one.
    /// </summary>
    private int timerTick;
    /// <summary>
    /// Bumped by each StartRecording and passed to that recording's countdown chain, so a chain
    /// left over from an earlier recording sees a mismatch and ends.
    /// </summary>
    private int countdownCount;

    /// <summary>
    /// Limit in seconds, used both as the microphone clip length and as the countdown limit.
    /// </summary>
    private const int MAX_RECORDING_TIME = 45;

    private bool isRecordingStarted = false;
    private string pathToReplay;

    private CameraRecorder videoRecorder;
    private AudioRecorder audioRecorder;

    // Recording
    [Header("Recording")]
    public Container container = Container.MP4;

    // Microphone
    public AudioSource myAudioSource;
    [Header("Microphone")]
    private bool recordMicrophone = true;
    private int frequency = 48000;

    public const int ANDROID_MARSHMALLOW = 23;
    public const string SHARE_TITLE = "Snake Camera";

    public const string SHARE_TEXT = "Hey! :) Download a new cool app Snake Camera! It's hilarious!!!😂😂😂 Download Snake Camera FOR FREE right now! https://play.google.com/store/apps/details?id=com.drasavan.snakecam";
    public const string SHARE_TEXT_ANDROID_API_23 = "Hey! :) Download a new cool app Snake Camera! It's hilarious!!! Download Snake Camera FOR FREE right now! https://play.google.com/store/apps/details?id=com.drasavan.snakecam";
    
    private readonly string PREF_LAST_FILE = "PREF_LAST_FILE";

    /// <summary>
    /// Cleared for three seconds after each start by ICanRecordingDelay; while it is false,
    /// StopRecording returns at once, so a stop request in the first three seconds is ignored.
    /// </summary>
    private bool canRecording = true;

    readonly WaitForSeconds waitCanRecordingDelay = new WaitForSeconds(3);
    readonly string TIMER_PATTERN = "00:";
    private int recordToGalleryCount;

    public bool IsRecording
    {
        get
        {
            return isRecordingStarted;
        }
    }

    /// <summary>
    /// Path of the last finished recording as handed to OnReplay, kept in PlayerPrefs so
    /// DeleteVideoFile can remove it even after a restart; an empty string means there is no file
    /// to delete.
    /// </summary>
    string LastFile
    {
        get { return PlayerPrefs.GetString(PREF_LAST_FILE, string.Empty); }
        set { PlayerPrefs.SetString(PREF_LAST_FILE, value); }
    }

    public void Initialize(Main main)
    {
        this.main = main;
    }

    IEnumerator ICanRecordingDelay()
    {
        canRecording = false;
        yield return waitCanRecordingDelay;
        canRecording = true;
    }

    public void StartRecording()
    {
        if (!main.GetQuantumMain().IsCameraInitialized)  return;

        recordMicrophone = true;
        // Denied and ShouldAsk both turn audio off and show a hint on where to enable the
        // permission; any other result keeps the microphone on.
        var permission = AndroidRuntimePermissions.CheckPermission("android.permission.RECORD_AUDIO");
        if (permission == AndroidRuntimePermissions.Permission.Denied
            || permission == AndroidRuntimePermissions.Permission.ShouldAsk)
        {
            recordMicrophone = false;
            main.GetHint().StartCoroutineShowHint(main.GetHint().hintIconError, "Error! You didn't allow microphone permission :(\n Go To: Settings > Installed Apps > Snake Camera > Permissions > Microphone", true);
        }

        StartCoroutine(ICanRecordingDelay());
        // The previous clip is removed before a new one starts, so it is gone before the new file
        // is written.
        DeleteVideoFile();
        isRecordingStarted = true;

        ResetTick();
        // The pre-increment gives this recording's chain a new number that every older chain no
        // longer matches.
        StartCoroutine(StartCountdown(++countdownCount));

        buttonRec.name = MainPrefs.BUTTON_REC_STOP;

        // Audio is only recorded into MP4; a GIF container turns the microphone off even when
        // permission was granted.
        recordMicrophone &= container == Container.MP4;

        // Create a video format
        int width = 720;
        // Keeps the screen's aspect ratio at a fixed width of 720, multiplying before dividing to
        // keep integer precision; e.g. a 1080x1920 screen gives 720*1920/1080 = 1280.
        int height = width * Screen.height / Screen.width;

        int fps = (container == Container.GIF) ? 10 : 30; // GIFs must not exceed 10 FPS or it will look sped up in Discord
        int bitrate = 5909759;
        int keyframes = 3;

        VideoFormat videoFormat = new VideoFormat(width, height, fps, bitrate, keyframes);

        // Create an audio format
        AudioFormat audioFormat = recordMicrophone ? AudioFormat.Unity : AudioFormat.None;

        // Start recording
        NatCorder.StartRecording(container, videoFormat, audioFormat, OnReplay);

        // Start video recorder
        videoRecorder = CameraRecorder.Create(Camera.main);
        if (container == Container.GIF)
        {
            // Together with the 10 fps format, only every fifth rendered frame is captured for
            // GIFs.
            videoRecorder.recordEveryNthFrame = 5;
        }

        // Start audio recorder
        if (recordMicrophone)
        {
            // The microphone is started and already playing before AudioRecorder attaches to its
            // AudioSource.
            StartMicrophone();
            audioRecorder = AudioRecorder.Create(myAudioSource, true);
        }

        main.GetSnapScrollPhotoVideo().textVideo.color = main.GetSnapScrollPhotoVideo().red;
        main.GetSnapScrollPhotoVideo().UnblockScrollGUI(false);
    }

    void StartMicrophone()
    {
        // Removes any earlier AudioSource on this object, so each recording gets a fresh one bound
        // to a new microphone clip.
        if (GetComponent<AudioSource>())
        {
            Destroy(GetComponent<AudioSource>());
        }

        myAudioSource = gameObject.AddComponent<AudioSource>();
        myAudioSource.playOnAwake = false;

        // Null selects the default device; the clip does not loop and is MAX_RECORDING_TIME
        // seconds long at 48000 Hz.
        myAudioSource.clip = Microphone.Start(null, false, MAX_RECORDING_TIME, frequency);
        // Blocks the frame until the microphone reports a position past 0, so playback begins only
        // once samples exist.
        while (Microphone.GetPosition(null) <= 0) { }
        myAudioSource.Play();
    }

    public void StopRecording()
    {
        // Ignored during the first three seconds after a start; see canRecording.
        if (!canRecording) return;

        main.GetSnapScrollPhotoVideo().UnblockScrollGUI(true);
        isRecordingStarted = false;
        // Reset so the coming clip can be saved to the gallery once.
        recordToGalleryCount = 0;
        ResetTick();
        buttonRec.name = MainPrefs.BUTTON_REC_START;

        // The audio objects exist only when recordMicrophone was true at start, so the same flag
        // guards their release.
        if (recordMicrophone)
        {
            myAudioSource.Stop();
            Microphone.End(null);
            audioRecorder.Dispose();
        }

        // Both recorders are disposed before NatCorder.StopRecording, whose finished-file callback
        // is OnReplay as passed at start.
        videoRecorder.Dispose();
        NatCorder.StopRecording();

        main.GetForms().ShowForm(0);

        main.GetSnapScrollPhotoVideo().textVideo.color = main.GetSnapScrollPhotoVideo().white;
        main.GetSnapScrollPhotoVideo().textVideo.text = SnapScrollPhotoVideo.TEXT_VIDEO;
    }

    private void OnReplay(string path)
    {
        // Stores the finished path both for this session and in PlayerPrefs for the next
        // DeleteVideoFile.
        LastFile = path;
        pathToReplay = path;
    }

    private void DeleteVideoFile()
    {
        var path = LastFile;
        if (!path.Equals(string.Empty))
        {
            // The stored path is a URI, so LocalPath gives the file system path; the PlayerPrefs
            // entry is cleared whether or not the file still existed.
            var uri = new System.Uri(path);
            var local = uri.LocalPath;
            if (System.IO.File.Exists(local))
            {
                System.IO.File.Delete(local);
                print("Successfully deleted video file!");
            }
            LastFile = string.Empty;
        }
    }

    public void Play()
    {
        Handheld.PlayFullScreenMovie(pathToReplay);
    }

    public void Share()
    {
        var uri = new System.Uri(pathToReplay);
        var local = uri.LocalPath;

        int sdk = GetAndroidSDK();
        // Only SDK levels above 23 get the text with emoji; level 23 and below, and -1 when the
        // version can't be read, get the plain text.
        if (sdk > ANDROID_MARSHMALLOW)
        {
            new NativeShare().AddFile(local).SetSubject(SHARE_TITLE).SetText(SHARE_TEXT).Share();
            return;
        }

        new NativeShare().AddFile(local).SetSubject(SHARE_TITLE).SetText(SHARE_TEXT_ANDROID_API_23).Share();
    }

    public int GetAndroidSDK()
    {
        try
        {
            // Reads Build.VERSION.SDK_INT through JNI; any exception, for example when not running
            // on Android, yields -1.
            AndroidJavaClass version = new AndroidJavaClass("android.os.Build$VERSION");
            return version.GetStatic<int>("SDK_INT");
        }
        catch (System.Exception)
        {
            return -1;
        }
    }

    public void SaveToGallery()
    {
        // Allows one successful save per recording; StopRecording resets the count.
        if (recordToGalleryCount > 0)
        {
            main.GetHint().StartCoroutineShowHint(main.GetHint().hintIconWarning, "YOUR VIDEO HAS BEEN SAVED ALREADY.");
            return;
        }

        bool isSaved = NatShare.SaveToCameraRoll(pathToReplay);
        if (isSaved)
        {
            main.GetHint().StartCoroutineShowHint(main.GetHint().hintIconOK, "VIDEO HAS BEEN SAVED TO GALLERY.");
            recordToGalleryCount++;
        }
        else
        {
            main.GetHint().StartCoroutineShowHint(main.GetHint().hintIconError, "ERROR! PROBABLY YOUR VIDEO HAS \nNOT BEEN SAVED TO GALLERY.");
        }
    }

    private void OnThumbnail(Texture2D thumbnail)
    {
    }

    IEnumerator StartCountdown(int countdown)
    {
        // This ends the chain once recording has stopped by hand, or once a newer recording has
        // started its own chain.
        if (!isRecordingStarted || countdown != countdownCount) yield break;

        // Shows the current tick before adding one, so the first step shows 00.
        textTimer.text = TIMER_PATTERN + Formatter.ZeroBeforeInt(timerTick);
        timerTick++;

        yield return new WaitForSeconds(1);

        // Traced: the step that shows 45 raises timerTick to 46, waits a second and then stops, so
        // a full recording runs about 46 seconds.
        if (timerTick > MAX_RECORDING_TIME)
        {
            StopRecording();
            yield break;
        }

        // Each step starts the next one as a new coroutine instead of looping, passing on the same
        // chain number.
        StartCoroutine(StartCountdown(countdown));
    }

    public void EnableButtonRec(bool enable)
    {
        buttonRec.GetComponent<Button>().interactable = enable;
    }

    private void ResetTick()
    {
        timerTick = 0;
        textTimer.text = TIMER_PATTERN + "00";
    }
}
