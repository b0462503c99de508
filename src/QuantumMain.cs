using UnityEngine;

/// <summary>
/// Prepares the face model files and starts the front camera preview. parent holds the face
/// objects, and the mask shows over the face while a snake is selected.
/// </summary>
public class QuantumMain : MonoBehaviour
{
    public Transform parent;
    public WebCameraPreview preview;
    public GameObject mask;

    public bool IsCameraInitialized
    {
        get { return preview.IsInitialized; }
    }

    private void Start()
    {
        WarpLoader loader = new WarpLoader();
        loader.GetDataPath();
        loader.Predictor();
        StartCoroutine(preview.InitializeCamera(this));
    }

    public void SetMaskActivity(bool active)
    {
        mask.SetActive(active);
    }
}
