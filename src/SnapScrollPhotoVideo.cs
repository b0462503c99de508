/*
 * Two-item carousel that chooses photo or video capture: the selection tints the capture circle
 * white for photo and red for video. RecordVideo toggles the recorder between start and stop.
 * Clicking its own centered item does nothing, because capture is triggered from the main menu
 * carousel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SnapScrollPhotoVideo : SnapScroll
{
    public enum Recording
    {
        Photo,
        Video
    }

    public Color white, red;

    public Image imageCircle;
    public Text textVideo;

    private Main main;

    public const string TEXT_VIDEO = "VIDEO";

    public void Initialize(Main main)
    {
        // Base Initialize runs before main is set, which works only because this class's
        // OnSelectedScrollItem never touches main.
        Initialize();
        this.main = main;
    }

    public override int SetCurrentSnapSelectedIndex()
    {
        return (int) Recording.Photo;
    }

    public override void OnSelectedScrollItem()
    {
        if (CurrentSnapSelectedItemName.Equals(Recording.Photo.ToString()))
        {
            imageCircle.color = white;
        }
        else 
        if (CurrentSnapSelectedItemName.Equals(Recording.Video.ToString()))
        {
            imageCircle.color = red;
        }
    }

    public void TakePhoto()
    {
        main.GetPhoto().TakeScreenshot();
    }

    public void RecordVideo()
    {
        if (!main.GetRecording().IsRecording)
        {
            main.GetRecording().StartRecording();
        }
        else
        {
            main.GetRecording().StopRecording();
        }
    }

    public override void OnClickOverCircleItem()
    {
        
    }
}
