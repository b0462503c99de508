// The host's part of the Unity player: it builds the scene, lets time pass and turns the commands
// it reads into taps and drags, printing the state line after each.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

// Configure must run before Launch, and Launch before any Command or State, because Configure
// resets the engine and the device, BuildScene fills the static main and panelGUI, and State reads
// both. The first Launch frames run every component's Start, and from then on only a wait command
// lets frames pass. Taps and drags act at once, without advancing time.
Player.Start(args);
// The loop ends when input ends and ReadLine gives null; a blank line counts as an unknown
// command.
for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
{
    Player.Command(line);
}

public static class Player
{
    /// <summary>
    /// Both are set by BuildScene; State throws a NullReferenceException if called while main is
    /// still null.
    /// </summary>
    private static Main main;
    private static RectTransform panelGUI;

    /// <summary>
    /// Resets the engine and sets up the device from the options, before the scene is built.
    /// </summary>
    public static void Configure(params string[] args)
    {
        // The reset comes first so that the options below override its defaults: Android as the
        // platform, no SDK level, no denied permissions and no cameras.
        Engine.Reset();
        // Each run gets a new folder, so PlayerPrefs start empty unless --data points at a folder
        // that already holds a PlayerPrefs.txt.
        string data = Path.Combine(Path.GetTempPath(), "camera-app-" + Guid.NewGuid().ToString("N"));
        string camera = "front";
        Screen.width = 1080;
        Screen.height = 2160;
        float[] safeArea = null;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                // An option's value is the next argument; ++i consumes it, so the loop does not
                // read the value as an option.
                case "--data": data = args[++i]; break;
                case "--screen":
                    // "--screen 720x1280" gives a width of 720 and a height of 1280.
                    string[] size = args[++i].Split('x');
                    Screen.width = int.Parse(size[0]);
                    Screen.height = int.Parse(size[1]);
                    break;
                // The value is four comma-separated numbers, x, y, width and height in pixels,
                // such as "0,100,1080,1960". They are parsed with the invariant culture, so
                // decimals take a dot.
                case "--safe-area": safeArea = Array.ConvertAll(args[++i].Split(','), s => float.Parse(s, CultureInfo.InvariantCulture)); break;
                case "--camera": camera = args[++i]; break;
                // Without --sdk, sdkInt stays null and a Java SDK_INT lookup throws, as it does
                // off a phone.
                case "--sdk": AndroidJavaClass.sdkInt = int.Parse(args[++i]); break;
                case "--deny-mic": AndroidRuntimePermissions.denied.Add("android.permission.RECORD_AUDIO"); break;
                default:
                    Console.WriteLine("unknown option " + args[i]);
                    // Exiting with code 2 happens before any scene exists, so no state line is
                    // printed.
                    System.Environment.Exit(2);
                    break;
            }
        }
        Screen.safeArea = safeArea == null ? new Rect(0, 0, Screen.width, Screen.height) : new Rect(safeArea[0], safeArea[1], safeArea[2], safeArea[3]);
        Application.persistentDataPath = Directory.CreateDirectory(data).FullName;
        // The name "none" gives no camera. Any other name gives one device, which is front-facing
        // only when the name is "front"; for example, "--camera back" gives one rear device.
        WebCamTexture.devices = camera == "none" ? new WebCamDevice[0] : new[] { new WebCamDevice { name = camera, isFrontFacing = camera == "front" } };
    }

    /// <summary>
    /// Builds the scene, lets one second pass and prints the state line.
    /// </summary>
    public static Main Launch()
    {
        main = BuildScene();
        // At 30 frames a second this is 30 frames. The first frame calls Start on every live
        // behaviour.
        Engine.Run(1);
        Console.WriteLine(State());
        return main;
    }

    public static Main Start(params string[] args)
    {
        Configure(args);
        return Launch();
    }

    public static Main BuildScene()
    {
        new GameObject("Main Camera").AddComponent<Camera>();

        // All the app's components share this one object, and their references to each other are
        // filled in here by hand.
        GameObject classObject = new GameObject(MainPrefs.BUTTON_CLASS_OBJECT);
        Main main = classObject.AddComponent<Main>();
        Forms forms = main.forms = classObject.AddComponent<Forms>();
        Hint hint = main.hint = classObject.AddComponent<Hint>();
        Rating rating = main.rating = classObject.AddComponent<Rating>();
        Rec rec = main.recording = classObject.AddComponent<Rec>();
        main.photo = classObject.AddComponent<Photo>();
        QuantumMain quantumMain = main.quantumMain = classObject.AddComponent<QuantumMain>();

        GameObject canvas = new GameObject("Canvas");
        CanvasScaler scaler = canvas.AddComponent<CanvasScaler>();
        SetCanvasBounds bounds = canvas.AddComponent<SetCanvasBounds>();
        GameObject gui = Child(canvas, "Panel_GUI");
        // The reference is kept so that State can print this panel's anchors.
        bounds.panelGUI = panelGUI = gui.GetComponent<RectTransform>();
        bounds.panelWatermark = Child(canvas, "Panel_Watermark").GetComponent<RectTransform>();

        GameObject preview = Child(canvas, "Camera_Preview");
        preview.AddComponent<RawImage>();
        quantumMain.preview = preview.AddComponent<WebCameraPreview>();
        quantumMain.preview.shaderStreamUnlit = new Shader();
        quantumMain.preview.scaler = scaler;

        GameObject face = new GameObject("Face");
        quantumMain.parent = face.transform;
        // The enum names serve three purposes: the Face children, the carousel items, and the
        // carousel buttons, which are named Button_Scroll_<name>.
        string[] animals = Enum.GetNames(typeof(SnapScrollMainMenu.AnimalsNames));
        GameObject[] animalObjects = Array.ConvertAll(animals, name => Child(face, name));
        Array.ForEach(animalObjects, animal => animal.AddComponent<Animal>());
        quantumMain.mask = Child(face, "Mask");

        main.snapScrollMainMenu = Carousel<SnapScrollMainMenu>(gui, MainPrefs.SNAP_SCROLL_MAIN_MENU, animals, animals);
        main.snapScrollMainMenu.animals = animalObjects;

        // Carousel indexes buttons by the item index, so the buttons array must be at least as
        // long as the Recording names.
        SnapScrollPhotoVideo photoVideo = main.snapScrollPhotoVideo = Carousel<SnapScrollPhotoVideo>(gui, MainPrefs.SNAP_SCROLL_PHOTO_VIDEO, new[] { "Photo", "Video_Start" }, Enum.GetNames(typeof(SnapScrollPhotoVideo.Recording)));
        photoVideo.imageCircle = Child(photoVideo.gameObject, "Image_Circle").AddComponent<Image>();
        photoVideo.textVideo = Child(photoVideo.gameObject, "Text_Video").AddComponent<Text>();
        photoVideo.textVideo.text = SnapScrollPhotoVideo.TEXT_VIDEO;
        photoVideo.white = new Color(1, 1, 1, 1);
        photoVideo.red = new Color(1, 0, 0, 1);
        // The Find only succeeds because the carousel built just above has already created
        // Button_Scroll_Video_Start.
        rec.buttonRec = GameObject.Find("Button_Scroll_Video_Start");
        rec.textTimer = Child(gui, "Text_Timer").AddComponent<Text>();
        rec.textTimer.text = "00:00";

        // Seven forms, Form_0 to Form_6, all start hidden. Only forms 0 and 4 get buttons here.
        forms.forms = new GameObject[7];
        for (int i = 0; i < forms.forms.Length; i++)
        {
            forms.forms[i] = Child(gui, "Form_" + i);
            forms.forms[i].SetActive(false);
        }
        Button(forms.forms[0], MainPrefs.BUTTON_VIDEO_PLAY, rec.Play);
        Button(forms.forms[0], MainPrefs.BUTTON_VIDEO_SHARE, rec.Share);
        Button(forms.forms[0], MainPrefs.BUTTON_VIDEO_SAVE_TO_GALLERY, rec.SaveToGallery);
        Button(forms.forms[0], MainPrefs.BUTTON_FORM_X, forms.HideForm);
        Button(forms.forms[4], MainPrefs.BUTTON_RATE_OK, rating.Rate);
        Button(forms.forms[4], MainPrefs.BUTTON_FORM_X, forms.HideForm);

        hint.hintIconError = new Sprite { name = "Hint_Icon_Error" };
        hint.hintIconWarning = new Sprite { name = "Hint_Icon_Warning" };
        hint.hintIconOK = new Sprite { name = "Hint_Icon_OK" };
        hint.hintPanel = Child(gui, "Panel_Hint");
        hint.hintImage = Child(hint.hintPanel, "Image_Hint").AddComponent<Image>();
        hint.hintText = Child(hint.hintPanel, "Text_Hint").AddComponent<Text>();
        // The panel starts hidden, so State prints hint=- until a hint is shown.
        hint.hintPanel.SetActive(false);
        return main;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    private static void Button(GameObject parent, string name, Action onClick)
    {
        Child(parent, name).AddComponent<Button>().onClick.AddListener(onClick);
    }

    /// <summary>
    /// The content holds two empty children at each end around the buttons, one an item.
    /// </summary>
    private static T Carousel<T>(GameObject parent, string name, string[] buttons, string[] items) where T : SnapScroll, new()
    {
        GameObject scroll = Child(parent, name);
        ScrollRect scrollRect = scroll.AddComponent<ScrollRect>();
        T snapScroll = scroll.AddComponent<T>();
        snapScroll.scrollRect = scrollRect;
        snapScroll.content = scrollRect.content = Child(scroll, "Content").GetComponent<RectTransform>();
        // With two items, i runs from -2 to 3 and makes six children in this order: Empty, Empty,
        // Button_Scroll_Photo, Button_Scroll_Video_Start, Empty, Empty.
        for (int i = -2; i < items.Length + 2; i++)
        {
            GameObject item = Child(snapScroll.content.gameObject, i < 0 || i >= items.Length ? "Empty" : "Button_Scroll_" + buttons[i]);
            if (i >= 0 && i < items.Length)
            {
                item.AddComponent<SnapScrollItemName>().scrollItemName = items[i];
                // item is declared inside the loop, so each listener captures its own child.
                item.AddComponent<Button>().onClick.AddListener(() => snapScroll.ClickOverScrollButton(item));
            }
        }
        return snapScroll;
    }

    /// <summary>
    /// Runs one command and prints the state line after it, or one line saying what is wrong.
    /// </summary>
    public static void Command(string line)
    {
        // Empty entries are dropped, so runs of spaces are allowed. A name that contains a space
        // cannot be given.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float number = 0;
        // The accepted forms are "tap NAME", "wait SECONDS" and "drag NAME PIXELS". Because &&
        // binds tighter than ||, only wait and drag parse a number. For example, "drag X -300"
        // sets number to -300.
        bool known = words.Length == 2 && (words[0] == "tap" || words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            || words.Length == 3 && words[0] == "drag" && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        if (!known)
        {
            Console.WriteLine("unknown command: " + line);
            return;
        }
        GameObject target = words[0] == "wait" ? null : GameObject.Find(words[1]);
        // A target that is not found tests false, so both button and snapScroll become null.
        Button button = target ? target.GetComponent<Button>() : null;
        SnapScroll snapScroll = target ? target.GetComponent<SnapScroll>() : null;
        if (words[0] == "wait")
        {
            // Engine.Run rounds seconds times 30 to a frame count: 0.5 runs 15 frames, and 0.01
            // runs none, though the state line is still printed.
            Engine.Run(number);
        }
        else if (words[0] == "tap" && button)
        {
            // Tapping a button that is not interactable does nothing, but it still prints the
            // state line.
            if (button.interactable)
            {
                button.onClick.Invoke();
            }
        }
        else if (words[0] == "drag" && snapScroll)
        {
            // This drag pattern begins a drag, moves the content and sets the velocity by the same
            // horizontal amount, then ends the drag. A disabled ScrollRect gets only the begin and
            // end calls. Any snapping after the drag happens in later frames, so a wait is needed
            // before it shows.
            snapScroll.OnBeginDrag(null);
            if (snapScroll.scrollRect.enabled)
            {
                snapScroll.content.anchoredPosition += new Vector2(number, 0);
                snapScroll.scrollRect.velocity = new Vector2(number, 0);
            }
            snapScroll.OnEndDrag(null);
        }
        else
        {
            // This branch is also reached when the object exists but lacks the component, such as
            // a tap on Empty or a drag on a button.
            Console.WriteLine("nothing to " + words[0] + " named " + words[1] + " on screen");
            return;
        }
        Console.WriteLine(State());
    }

    /// <summary>
    /// The result is one line of space-separated key=value fields. When no animal or form is
    /// active, shown and form print "-". The circle is red only when its color equals
    /// photoVideo.red exactly. Newlines in a hint become spaces, so the output stays on one line.
    /// The anchors print with up to three decimals, so 0.0370370 prints as 0.037.
    /// </summary>
    public static string State()
    {
        SnapScrollPhotoVideo photoVideo = main.GetSnapScrollPhotoVideo();
        GameObject shown = Array.Find(main.snapScrollMainMenu.animals, animal => animal.activeSelf);
        int form = Array.FindIndex(main.GetForms().forms, f => f.activeSelf);
        Hint hint = main.GetHint();
        return string.Join(" ",
            "animal=" + main.snapScrollMainMenu.CurrentSnapSelectedItemName,
            "shown=" + (shown ? shown.name : "-"),
            "mask=" + OnOff(main.GetQuantumMain().mask.activeSelf),
            "mode=" + photoVideo.CurrentSnapSelectedItemName,
            "circle=" + (photoVideo.imageCircle.color == photoVideo.red ? "red" : "white"),
            "camera=" + OnOff(main.GetQuantumMain().IsCameraInitialized),
            "rec=" + OnOff(main.GetRecording().IsRecording),
            "timer=" + main.GetRecording().textTimer.text,
            "form=" + (form < 0 ? "-" : form.ToString()),
            "hint=" + (hint.hintPanel.activeSelf ? hint.hintText.text.Replace('\n', ' ') : "-"),
            FormattableString.Invariant($"safe={panelGUI.anchorMin.x:0.###},{panelGUI.anchorMin.y:0.###},{panelGUI.anchorMax.x:0.###},{panelGUI.anchorMax.y:0.###}"));
    }

    private static string OnOff(bool on) => on ? "on" : "off";
}
