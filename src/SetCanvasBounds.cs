using UnityEngine;

public class SetCanvasBounds : MonoBehaviour
{
    // Reference to the panel that we want to resize
    public RectTransform panelGUI;
    public RectTransform panelWatermark;

    // In case of multiple Canvases in a scene, we need to resize the safe area only for the main canvas
    // Otherwise this script must be attached to a dummy panel object inside the relevant Canvas

    // Spot To Change: Don't add to Canvas Main Menu

    // The last applied safe area
    Rect lastSafeArea = new Rect(0, 0, 0, 0);

    void Update()
    {
        if (Screen.safeArea != lastSafeArea)
        {
            ApplySafeArea(Screen.safeArea);
        }
    }

    /// <summary>
    /// This turns the pixel safe area into 0..1 anchors. For example, y 80 with height 2000 on a
    /// 2160 screen gives anchorMin.y 0.037 and anchorMax.y 0.963.
    /// </summary>
    void ApplySafeArea(Rect area)
	{
		Vector2 anchorMin = area.position;
		Vector2 anchorMax = area.position + area.size;

		anchorMin.x /= Screen.width;
		anchorMin.y /= Screen.height;
		anchorMax.x /= Screen.width;
		anchorMax.y /= Screen.height;

		panelGUI.anchorMin = anchorMin;
        panelGUI.anchorMax = anchorMax;

        panelWatermark.anchorMin = anchorMin;
        panelWatermark.anchorMax = anchorMax;

        lastSafeArea = area;
	}
}
