/*
 * Shows a rating prompt on a schedule. Each Counting call made while not recording advances a
 * counter, and form 4 opens after 8 such calls and then after every 12. Calling Rate saves a flag
 * in PlayerPrefs, and once set it stops all further prompts, in later sessions too because
 * Initialize reads it back. Initialize must run before Counting.
 */
using UnityEngine;

public class Rating : MonoBehaviour
{
    private Main    main;
    private bool    isRated;
    private int     counter;
    private int     showingCount;

    private readonly int showingCountMax = 12;
    private readonly int showingCountMin = 8;

    public Rating()
    {
    }

    public void Initialize(Main main)
    {
        this.main       = main;
        this.isRated    = Rated;
        this.showingCount = showingCountMin;
    }

    public void Counting()
    {
        if(isRated)
        {
            return;
        }

        if(!main.GetRecording().IsRecording)
        {
            counter++;

            if(counter == showingCount)
            {
                if(showingCount == showingCountMin)
                {
                    showingCount = showingCountMax;
                }

                counter = 0;
                main.GetForms().ShowForm(4);
            }
        }
    }

    public void Rate()
    {
        Application.OpenURL(MainPrefs.URL_RATE);
        Rated   = true;
        isRated = true;
        main.GetForms().HideForm();
    }

    private bool Rated
    {
        get { return PlayerPrefs.GetInt(MainPrefs.PREF_RATING_RATED, 0) == 1; }
        // A bool's hash code is 1 for true and 0 for false, so this stores the same 1 that the
        // getter compares against.
        set { PlayerPrefs.SetInt(MainPrefs.PREF_RATING_RATED, value.GetHashCode()); }
    }
}
