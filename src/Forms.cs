using UnityEngine;

/// <summary>
/// One form shows at a time. The index is the form number: 0 video done, 4 rate, 6 no camera.
/// </summary>
public class Forms : MonoBehaviour
{
    public GameObject[] forms;

    public bool IsFormShowed
    {
        get { return System.Array.Exists(forms, form => form.activeSelf); }
    }

    public void ShowForm(int index)
    {
        HideForm();
        forms[index].SetActive(true);
    }

    public void HideForm()
    {
        foreach (GameObject form in forms)
        {
            form.SetActive(false);
        }
    }
}
