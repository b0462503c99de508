using UnityEngine;

/// <summary>
/// The platform the app runs on, under the names WarpLoader compares.
/// </summary>
public static class Environment
{
    public const RuntimePlatform EDITOR_WIN = RuntimePlatform.WindowsEditor;
    public const RuntimePlatform EDITOR_OSX = RuntimePlatform.OSXEditor;
    public const RuntimePlatform ANDROID = RuntimePlatform.Android;
    public const RuntimePlatform IPHONE = RuntimePlatform.IPhonePlayer;

    public static RuntimePlatform Current
    {
        get { return Application.platform; }
    }
}
