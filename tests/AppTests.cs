/*
 * These tests boot the app through Player and steer it with text commands: "tap" names a button,
 * "wait" advances game time by the given seconds, and "drag" moves a scroll rect. Player.State()
 * returns one status line, and the assertions look for key=value pieces in it. Console output goes
 * to a per-test StringWriter, so screenshots, shared files, played movies and opened URLs are
 * checked as printed text. Several tests change static state such as AndroidJavaClass.sdkInt,
 * Application.platform, AndroidRuntimePermissions.denied and WebCamTexture.devices, so parallel
 * runs are turned off for the whole assembly.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the app as the player does (a reset engine, a new data folder, the scene, one
/// second of game time) and then drives it with the player's commands.
/// </summary>
public class AppTests
{
    /// <summary>
    /// xUnit builds a new AppTests for each test, so each test reads only its own console text
    /// here.
    /// </summary>
    private readonly StringWriter output = new StringWriter();
    /// <summary>
    /// Counts taps made by Select across the whole test, so the Owl/Eagle alternation carries over
    /// from one Select call to the next.
    /// </summary>
    private int selections;

    public AppTests()
    {
        // Set before Player.Start runs, so everything the app prints, including
        // MonoBehaviour.print, lands in output.
        Console.SetOut(output);
    }

    private static void Run(params string[] commands)
    {
        // Commands run strictly in order, and each one finishes before the next starts.
        Array.ForEach(commands, Player.Command);
    }

    /// <summary>
    /// Single throws unless exactly one file matches, so each call also checks that no stray or
    /// duplicate file was written.
    /// </summary>
    private static string DataFile(string pattern) => Directory.GetFiles(Application.persistentDataPath, pattern).Single();

    private static void StartRecording()
    {
        // The one-second wait separates the switch to video mode from the shutter tap on Anaconda
        // that starts the recording.
        Run("tap Button_Scroll_Video_Start_1", "wait 1", "tap Button_Scroll_Anaconda_4");
    }

    /// <summary>
    /// Owl and Eagle in turn, so no tap lands on the selected animal (the shutter).
    /// </summary>
    private void Select(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Even counts tap Owl and odd counts tap Eagle: selections 0, 1, 2 give Owl, Eagle,
            // Owl, so a tap never repeats the animal just selected.
            Run(selections++ % 2 == 0 ? "tap Button_Scroll_Owl_2" : "tap Button_Scroll_Eagle_3", "wait 1");
        }
    }

    [Fact]
    public void TheCarouselShowsTheTappedAnimalAloneAndSnapsADragToTheNearestItem()
    {
        Main main = Player.Start();
        Run("tap Button_Scroll_Owl_2", "wait 1");
        Assert.Contains("animal=Owl shown=Owl mask=off", Player.State());
        // Exactly one animal object may be active after a tap, not merely the tapped one.
        Assert.Single(main.snapScrollMainMenu.animals, animal => animal.activeSelf);
        Run("tap Button_Scroll_Boa_5", "wait 1");
        Assert.Contains("animal=Boa shown=Boa mask=on", Player.State());

        // From Boa at -822.5 the drag and its inertia carry the content to about -1252, nearer
        // Phoenix (-1316) than Crow (-1151.5).
        Run("drag Snap_Scroll_Main_Menu -300", "wait 3");
        Assert.Contains("animal=Phoenix shown=Phoenix mask=off", Player.State());
        // A window of 5 either side of Phoenix's -1316 checks that the content has snapped onto
        // the item, not just that Phoenix was chosen.
        Assert.InRange(main.snapScrollMainMenu.content.anchoredPosition.x, -1321, -1311);

        // Past either end the end item is selected.
        Run("drag Snap_Scroll_Main_Menu 3000", "wait 3");
        Assert.Contains("animal=Spider shown=Spider", Player.State());
        Run("drag Snap_Scroll_Main_Menu -6000", "wait 3");
        Assert.Contains("animal=Phoenix shown=Phoenix", Player.State());
    }

    [Fact]
    public void VideoModeTurnsTheCircleRedAndThePhotoShutterWritesAScreenshot()
    {
        Player.Start();
        Run("tap Button_Scroll_Video_Start_1", "wait 1");
        Assert.Contains("mode=Video circle=red", Player.State());
        Run("tap Button_Scroll_Photo_0", "wait 1", "tap Button_Scroll_Anaconda_4");
        Assert.Contains("mode=Photo circle=white camera=on rec=off", Player.State());
        // The printed screenshot path must match the single png in the data folder.
        Assert.Contains("screenshot " + DataFile("*.png"), output.ToString());
    }

    [Fact]
    public void TheVideoShutterRecordsAFileThatFormZeroPlaysSharesAndSavesOnce()
    {
        Player.Start();
        StartRecording();
        // Recording began one second after the mode tap, so 2 + 0.5 seconds read as 00:02: the
        // timer shows whole seconds. The mid-recording Photo tap must leave the mode at Video, and
        // the shutter tap must leave rec=on.
        Run("wait 2", "tap Button_Scroll_Photo_0", "tap Button_Scroll_Anaconda_4", "wait 0.5");
        Assert.Contains("mode=Video circle=red camera=on rec=on timer=00:02 form=-", Player.State());
        Assert.NotNull(GameObject.Find(MainPrefs.BUTTON_REC_STOP));

        Run("wait 1", "tap Button_Scroll_Anaconda_4");
        Assert.Contains("rec=off timer=00:00 form=0", Player.State());
        // Stopping swaps the stop button back for the start button.
        Assert.NotNull(GameObject.Find(MainPrefs.BUTTON_REC_START));
        string file = DataFile("recording_*.mp4");
        // The recording file is checked as text for its size, frame rate and audio source.
        Assert.Contains("video 720x1440 30 fps", File.ReadAllText(file));
        Assert.Contains("audio Unity", File.ReadAllText(file));

        Run("tap Button_Play", "tap Button_Share", "tap Button_Save_To_Gallery");
        Assert.Contains("play movie " + file, output.ToString());
        Assert.Contains("share files: " + file, output.ToString());
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "CameraRoll", Path.GetFileName(file))));
        Assert.Contains("hint=VIDEO HAS BEEN SAVED TO GALLERY.", Player.State());
        Run("tap Button_Save_To_Gallery");
        Assert.Contains("hint=YOUR VIDEO HAS BEEN SAVED ALREADY.", Player.State());
        Run("wait 3");
        // After the 3-second wait the save hint has cleared.
        Assert.Contains("hint=-", Player.State());

        Run("tap Button_Form_X", "tap Button_Scroll_Anaconda_4");
        Assert.Contains("rec=on", Player.State());
        // Closing the form and starting again deletes the previous recording.
        Assert.False(File.Exists(file));

        // A start within a second of a stop keeps one timer.
        Run("wait 3.5", "tap Button_Scroll_Anaconda_4", "tap Button_Form_X", "tap Button_Scroll_Anaconda_4", "wait 2");
        // Only 2 seconds pass after the restart, so 00:02 shows the count began again from zero
        // and advances once per second.
        Assert.Contains("rec=on timer=00:02", Player.State());
    }

    [Fact]
    public void RecordingStopsByItselfAfterFortyFiveSecondsOfTimer()
    {
        Player.Start();
        StartRecording();
        Run("wait 45");
        // StartRecording began the count, so 45 seconds of waiting read exactly 00:45 with
        // recording still on.
        Assert.Contains("rec=on timer=00:45", Player.State());
        Run("wait 1");
        // One second later the recording has stopped by itself and the form for a finished
        // recording is open.
        Assert.Contains("rec=off timer=00:00 form=0", Player.State());
        Assert.NotNull(DataFile("recording_*.mp4"));
    }

    [Fact]
    public void ADeniedMicrophoneShowsTheLongerErrorHintAndRecordsWithoutSound()
    {
        Player.Start("--deny-mic");
        StartRecording();
        Run("wait 4");
        Assert.Contains("microphone permission", Player.State());
        Run("tap Button_Scroll_Anaconda_4");
        Assert.Contains("audio none", File.ReadAllText(DataFile("recording_*.mp4")));

        // Once the permission is given, the next recording has sound again.
        AndroidRuntimePermissions.denied.Clear();
        Run("tap Button_Form_X", "tap Button_Scroll_Anaconda_4", "wait 4", "tap Button_Scroll_Anaconda_4");
        Assert.Contains("audio Unity", File.ReadAllText(DataFile("recording_*.mp4")));
    }

    [Fact]
    public void TheShareTextHasEmojiFromSdk24AndIsPlainFor23OrAnUnknownLevel()
    {
        Player.Start("--sdk", "24");
        StartRecording();
        Run("wait 4", "tap Button_Scroll_Anaconda_4", "tap Button_Share");
        // Switching the static SDK level between taps tests the same recording at 24, 23 and null
        // (unknown).
        AndroidJavaClass.sdkInt = 23;
        Run("tap Button_Share");
        AndroidJavaClass.sdkInt = null;
        Run("tap Button_Share");
        // Only lines starting with the share-text prefix count, in the order they were printed.
        string[] texts = output.ToString().Split('\n').Where(line => line.StartsWith("share text: ")).ToArray();
        Assert.Equal(new[] { Rec.SHARE_TEXT, Rec.SHARE_TEXT_ANDROID_API_23, Rec.SHARE_TEXT_ANDROID_API_23 }.Select(text => "share text: " + text), texts);
    }

    [Fact]
    public void TheRatingPromptComesAfterEightSelectionsThenEveryTwelveUntilRated()
    {
        // The start counts the first selection; Spider counts none.
        Player.Start();
        // The start counted 1 and six more make 7, one short of the prompt.
        Select(6);
        Run("tap Button_Scroll_Spider_0", "wait 1");
        Assert.Contains("form=-", Player.State());
        Select(1);
        // This eighth counted selection opens the rating form (form=4).
        Assert.Contains("form=4", Player.State());

        // Selections under a shown form count none.
        Select(2);
        Run("tap Button_Form_X");
        // The two taps made while the form was shown counted none, so these 11 stay one short of
        // the next 12.
        Select(11);
        Assert.Contains("form=-", Player.State());
        Select(1);
        Assert.Contains("form=4", Player.State());

        Run("tap Button_Rate_OK");
        Assert.Contains("open URL " + MainPrefs.URL_RATE, output.ToString());
        // Once rated, 12 further selections bring no prompt.
        Select(12);
        Assert.Contains("form=-", Player.State());
        // Restarting on the same data folder keeps the rated state, so 7 more selections still
        // bring no prompt.
        Player.Start("--data", Application.persistentDataPath);
        Select(7);
        Assert.Contains("form=-", Player.State());
    }

    [Fact]
    public void AFrontCameraSizesThePreviewAndWithoutOneNothingRecords()
    {
        // A stream the device turns 90 degrees comes in 720x360 and is shown upright all the same.
        foreach (int rotation in new[] { 0, 90 })
        {
            // Configure comes before Launch so the device rotation can be set before the app opens
            // the camera.
            Player.Configure();
            WebCamTexture.devices[0].rotation = rotation;
            Main main = Player.Launch();
            WebCameraPreview preview = main.GetQuantumMain().preview;
            // The stub swaps width and height for a 90-degree stream, so the texture is 720 wide,
            // yet the preview size below is 360x720 either way.
            Assert.Equal(rotation == 0 ? 360 : 720, preview.CamTexture.width);
            Assert.Equal(new Vector2(360, 720), preview.GetComponent<RectTransform>().sizeDelta);
            Assert.Equal(3, preview.scaler.scaleFactor);
            Assert.Equal(new Vector3(-180, 360, -200), main.GetQuantumMain().parent.localPosition);
        }

        Player.Start("--camera", "none");
        StartRecording();
        Run("wait 4", "tap Button_Scroll_Anaconda_4");
        // Without any camera the shutter records nothing and opens form 6 instead.
        Assert.Contains("camera=off rec=off timer=00:00 form=6", Player.State());
        Assert.Empty(Directory.GetFiles(Application.persistentDataPath, "recording_*"));

        Player.Start("--camera", "back");
        // With only a back camera the camera stays off, but no form opens at start.
        Assert.Contains("camera=off rec=off timer=00:00 form=-", Player.State());
    }

    [Fact]
    public void ModelFilesAreCopiedOnceOnAndroidAndReadInPlaceInTheEditor()
    {
        Player.Start();
        string resources = Path.Combine(Application.dataPath, "Resources");
        string[] shipped = Directory.GetFiles(resources, "*", SearchOption.AllDirectories);
        Assert.Equal(8, shipped.Length);
        // Maps a shipped file to the same relative path under the data folder, subfolders
        // included.
        string Copy(string file) => Path.Combine(Application.persistentDataPath, Path.GetRelativePath(resources, file));
        Assert.All(shipped, file => Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Copy(file))));

        Array.ForEach(shipped, file => File.WriteAllText(Copy(file), "edited"));
        WarpLoader loader = new WarpLoader();
        Assert.Equal(Application.persistentDataPath, loader.GetDataPath());
        loader.Predictor();
        // The edited copies survive, so existing copies are not overwritten.
        Assert.All(shipped, file => Assert.Equal("edited", File.ReadAllText(Copy(file))));

        Application.platform = RuntimePlatform.WindowsEditor;
        // In the editor the model files are read from Resources, not copied.
        Assert.Equal(resources, new WarpLoader().GetDataPath());
    }

    [Fact]
    public void TheSafeAreaAnchorsFollowTheScreenWhenItChanges()
    {
        Player.Start("--safe-area", "0,80,1080,2000");
        // The screen is 1080x2160, as the full-screen rect below shows, so 80/2160 gives 0.037 and
        // (80+2000)/2160 gives 0.963.
        Assert.Contains("safe=0,0.037,1,0.963", Player.State());
        Screen.safeArea = new Rect(0, 0, 1080, 2160);
        // The new safe area only needs to be picked up within a short wait, not at the moment it
        // changes.
        Run("wait 0.1");
        Assert.Contains("safe=0,0,1,1", Player.State());
    }
}
