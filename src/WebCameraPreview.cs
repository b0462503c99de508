/*
 * Opens the first front-facing camera and shows it in this object's RawImage. It passes rotation
 * and mirroring to a shader and sizes the canvas and a parent transform to fit the stream.
 * InitializeCamera is a coroutine: with no cameras at all it shows form 6, and with no
 * front-facing camera it does nothing. After it finishes, every read of NativePtr copies the
 * current frame into a pinned Color32 array and returns that array's address. The pinned array is
 * released on re-initialization or OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Runtime.InteropServices;

public class WebCameraPreview : MonoBehaviour
{
    private WebCamTexture camTexture;
    private RawImage display;

    private bool isInitialized;
    private Color32[] data;
    private System.IntPtr nativePtr;
    private GCHandle dataHandle;

    public Shader shaderStreamUnlit;
    public CanvasScaler scaler;

    private readonly int SIZE_CHECKER_VALUE     = 100;
    private readonly string PARAM_ROT           = "_Rotation";
    private readonly string PARAM_SCA           = "_Scale";
    /// <summary>
    /// Screens taller than 1520 pixels request a third of the screen resolution, as
    /// CalculateCameraResolution shows.
    /// </summary>
    private readonly int HQ_RES                 = 1520;
    private readonly int HQ_RES_DEVISION        = 3;

    public WebCamTexture CamTexture 
    {
        get { return camTexture; }
    }

    public bool IsInitialized 
    {
        get { return isInitialized; }
    }

    public System.IntPtr NativePtr 
    {
        get 
        { 
            // The array was sized from the texture at initialization, so the frame copy fits it.
            // NativePtr is only usable once IsInitialized is true.
            camTexture.GetPixels32().CopyTo(data, 0);
            return nativePtr; 
        }
    }

    private void ShowNoFrontCameraAvailable()
    {
        Forms forms = GameObject.Find(MainPrefs.BUTTON_CLASS_OBJECT).GetComponent<Forms>();
        forms.ShowForm(6);
    }

    public IEnumerator InitializeCamera(QuantumMain main)
    {
        if (WebCamTexture.devices.Length == 0) 
		{
            ShowNoFrontCameraAvailable();
            yield break;
		}

        // This stays empty when no device is front-facing. Rear cameras are then ignored and
        // IsInitialized stays false.
        string deviceName = string.Empty;

        for(int i = 0; i < WebCamTexture.devices.Length; i++)
        {
            if(WebCamTexture.devices[i].isFrontFacing)
            {
                deviceName = WebCamTexture.devices[i].name;
                break;
            }
        }
        
        if(!deviceName.Equals(string.Empty))
        {
            WebCameraPreview.Size currentResolution = CalculateCameraResolution();

            // The resolution is only a request. Every size used below is read from the texture
            // after the wait.
            camTexture = new WebCamTexture(deviceName, currentResolution.width, currentResolution.height);
            camTexture.Play();

            // The texture dimensions are trusted only once the width exceeds 100.
            yield return new WaitUntil(() => camTexture.width > SIZE_CHECKER_VALUE);

            display = GetComponent<RawImage>();
            display.texture = camTexture;

            display.material = new Material(shaderStreamUnlit);
            // Degrees become radians here, so 90 becomes about 1.571. The scale is +1 or -1
            // depending on whether the stream is vertically mirrored.
            display.material.SetFloat(PARAM_ROT, camTexture.videoRotationAngle * Mathf.PI / 180f);
            display.material.SetFloat(PARAM_SCA, camTexture.videoVerticallyMirrored ? 1f : -1f);

            // Example: at 90 degrees with a 640x480 texture and a screen height of 1280, the ratio
            // is 1280/640 = 2. sizeDelta is then (480, 640), and scaling 640 by 2 fills the screen
            // height.
            float ratio = TransposedStream ? (float) Screen.height / camTexture.width : 
        		(float)Screen.height / camTexture.height;

            Vector2 sizeDelta = TransposedStream ? new Vector2(camTexture.height, camTexture.width) : 
                new Vector2(camTexture.width, camTexture.height);

            display.rectTransform.sizeDelta = sizeDelta;
            scaler.scaleFactor = ratio;

            // With sizeDelta (480, 640), the parent moves to (-240, 320, -200).
            main.parent.localPosition = new Vector3(-sizeDelta.x / 2, sizeDelta.y / 2, -200f);

            data = new Color32[camTexture.width * camTexture.height];
            // The array is pinned so its address stays fixed while native code reads the frame
            // through NativePtr. A buffer pinned by an earlier initialization is released.
            if (dataHandle.IsAllocated) dataHandle.Free();
            dataHandle = GCHandle.Alloc(data, GCHandleType.Pinned);
            nativePtr = dataHandle.AddrOfPinnedObject();

            isInitialized = true;
        }
    }

    private void OnDestroy()
    {
        if (dataHandle.IsAllocated) dataHandle.Free();
    }

    private WebCameraPreview.Size CalculateCameraResolution()
    {
        if(Screen.height > HQ_RES)
        {
            // For example, a 1080x2340 screen requests 360x780 with a factor of 3.
            return new WebCameraPreview.Size(Screen.width / HQ_RES_DEVISION, Screen.height / HQ_RES_DEVISION, HQ_RES_DEVISION);
        }
        else
        {
            return new WebCameraPreview.Size(Screen.width, Screen.height, 1f);
        }
    }

    private bool TransposedStream
    {
        // A rotation of 90 or 270 degrees swaps the displayed width and height.
        get { return (camTexture.videoRotationAngle != 180 && camTexture.videoRotationAngle != 0); }
    }

    public struct Size
    {
        public int width;
        public int height;
        public float factor;

        public Size(int w, int h, float f)
        {
            width = w;
            height = h;
            factor = f;
        }
    }
}
