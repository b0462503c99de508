/// <summary>
/// Collects shared constants: PlayerPrefs key strings, store and web link strings, animation names,
/// and the GameObject names given to buttons and scroll views. Everything is a compile-time const,
/// so each value is inlined where it is used and nothing here holds state.
/// </summary>
public static class MainPrefs
{
    public const int BUTTON_CLICK = 0;

    public const string ADS = "Ads";
    public const string PREFS_AD_FREE = "PREFS_AD_FREE";
    public const string PREFS_WATERMARK = "PREFS_WATERMARK";

    public const string URL_FACEBOOK = "https://www.facebook.com/Jalberia.org";
    public const string URL_EULA = "https://belrenoblog.wordpress.com/belreno-eula/";

    /// <summary>
    /// The market scheme links open the device's store app directly, while URL_RATE_LONG gives the
    /// same store page as a web address.
    /// </summary>
    public const string URL_MORE_GAMES = "market://search?q=pub:\"Belreno\"";
    public const string URL_RATE = "market://details?id=com.drasavan.snakecam";
    public const string URL_RATE_LONG = "https://play.google.com/store/apps/details?id=com.drasavan.snakecam"; 
    public const string URL_EMOJI = "market://details?id=com.belreno.animoji";

    public const string PHOENIX_PARTICLES_GAMEOBJECT = "Afterburner";

    /// <summary>
    /// Rec renames the record button between these two names as recording starts and stops, so the
    /// button's name reflects whether a recording is running.
    /// </summary>
    public const string BUTTON_REC_START = "Button_Scroll_Video_Start_1";
    public const string BUTTON_REC_STOP = "Button_Scroll_Video_Stop_1";

    public const string SNAP_SCROLL_MAIN_MENU = "Snap_Scroll_Main_Menu";
    public const string SNAP_SCROLL_PHOTO_VIDEO = "Snap_Scroll_Photo_Video";

    public const string PREF_EMOJI_HIDE = "PREF_EMOJI_HIDE2";
    public const string PREF_RATING_RATED = "PREF_RATING_RATED";
    public const string PREF_SUBSCRIBED = "PREF_SUBSCRIBED";
    /// <summary>
    /// These are prefixes only: SnapScrollMainMenu appends the animal's scroll index, giving keys
    /// such as PREF_ANIMAL_OFFSET_X_3 that each hold one float, and an unset key reads back as 0.
    /// </summary>
    public const string PREF_ANIMAL_OFFSET_X = "PREF_ANIMAL_OFFSET_X_";
    public const string PREF_ANIMAL_OFFSET_Y = "PREF_ANIMAL_OFFSET_Y_";

    public const string ANIMATION_OPEN = "Open";
    public const string ANIMATION_CLOSE = "Close";
    public const string ANIMATION_CLICK = "Click";

    public const string BUTTON_SUBSCRIBE = "Button_Subscribe";
    public const string BUTTON_ANIMAL_TOUCH = "Button_Animal_Touch";

    public const string BUTTON_CLASS_OBJECT = "Class Object";

    public const string BUTTON_FORM_X = "Button_Form_X";
    public const string BUTTON_FORM_X_INSTANT = "Button_Form_X_Instant";
    public const string BUTTON_FORM_SHARE_X_INSTANT = "Button_Form_Share_X_Instant";
    public const string BUTTON_EMOJI = "Button_EMOJI";
    public const string BUTTON_SETTINGS = "Button_Settings";
    public const string BUTTON_FACEBOOK = "Button_Facebook";
    public const string BUTTON_MORE_GAMES = "Button_More_Games";
    public const string BUTTON_EULA = "Button_EULA";
    public const string BUTTON_EXIT_YES = "Button_Exit_Yes";
    public const string BUTTON_EMOJI_YES = "Button_EMOJI_Yes";
    public const string BUTTON_RATE_OK = "Button_Rate_OK";
    public const string BUTTON_VIDEO_PLAY = "Button_Play";
    public const string BUTTON_VIDEO_SHARE = "Button_Share";
    public const string BUTTON_VIDEO_SAVE_TO_GALLERY = "Button_Save_To_Gallery";
    public const string BUTTON_NO_CAMERA_EXIT = "Button_No_Camera_Exit";
    public const string BUTTON_VIEW_PHOTO = "Button_View_Photo";
    public const string BUTTON_PHOTO_SHARE = "Button_Photo_Share";
    public const string BUTTON_PHOTO_SAVE_TO_GALLERY = "Button_Photo_Save_To_Gallery";
    public const string BUTTON_PHOTO_VIEWER_X = "Button_Photo_Viewer_X";

    public const string BUTTON_FORM_MOVE_APPLY = "Button_Move_Apply";
    public const string BUTTON_FORM_MOVE_RESET = "Button_Move_Reset";
    public const string BUTTON_FORM_MOVE_CANCEL = "Button_Move_Cancel";
    public const string BUTTON_FORM_MOVE_X_INSTANT = "Button_Form_Move_X_Instant";

    public const string AUDIO_CAMERA_CAPTURE = "Audio_Camera_Capture";
}
