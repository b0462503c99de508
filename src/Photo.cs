using UnityEngine;

public class Photo : MonoBehaviour
{
    /// <summary>
    /// Each shot gets a new file name; on a phone it lands in persistentDataPath.
    /// </summary>
    public void TakeScreenshot()
    {
        ScreenCapture.CaptureScreenshot("Photo_" + System.DateTime.Now.ToString("yyyyMMdd_HHmmss_fffffff") + ".png");
    }
}
