using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Shows an icon and a message for a few seconds. A newer hint keeps the panel up for its own
/// time.
/// </summary>
public class Hint : MonoBehaviour
{
    public Sprite hintIconError;
    public Sprite hintIconWarning;
    public Sprite hintIconOK;

    public GameObject hintPanel;
    public Image hintImage;
    public Text hintText;

    private const float SHOW_TIME = 3f;
    private const float SHOW_TIME_LONGER = 6f;

    private int shownCount;

    public void StartCoroutineShowHint(Sprite icon, string text, bool longer = false)
    {
        StartCoroutine(ShowHint(icon, text, longer ? SHOW_TIME_LONGER : SHOW_TIME));
    }

    IEnumerator ShowHint(Sprite icon, string text, float time)
    {
        int shown = ++shownCount;
        hintImage.sprite = icon;
        hintText.text = text;
        hintPanel.SetActive(true);

        yield return new WaitForSeconds(time);

        if (shown == shownCount)
        {
            hintPanel.SetActive(false);
        }
    }
}
