using UnityEngine;

/// <summary>
/// The app's start. It sits on the "Class Object" and hands itself to the other parts, which reach
/// each other through its getters.
/// </summary>
public class Main : MonoBehaviour
{
    public QuantumMain quantumMain;
    public Hint hint;
    public Forms forms;
    public SnapScrollMainMenu snapScrollMainMenu;
    public SnapScrollPhotoVideo snapScrollPhotoVideo;
    public Rec recording;
    public Rating rating;
    public Photo photo;

    /// <summary>
    /// The animal carousel goes last: its Initialize counts the first selection, which reads the
    /// rating, the recording and the forms.
    /// </summary>
    private void Start()
    {
        rating.Initialize(this);
        recording.Initialize(this);
        snapScrollPhotoVideo.Initialize(this);
        snapScrollMainMenu.Initialize(this);
    }

    public QuantumMain GetQuantumMain()
    {
        return quantumMain;
    }

    public Hint GetHint()
    {
        return hint;
    }

    public Forms GetForms()
    {
        return forms;
    }

    public SnapScrollPhotoVideo GetSnapScrollPhotoVideo()
    {
        return snapScrollPhotoVideo;
    }

    public Rec GetRecording()
    {
        return recording;
    }

    public Rating GetRating()
    {
        return rating;
    }

    public Photo GetPhoto()
    {
        return photo;
    }
}
