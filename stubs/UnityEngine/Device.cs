// Stand-in for the phone under Unity: screen, platform and folders, PlayerPrefs kept in a file,
// Resources read from the shipped folder, screen capture, the movie player and the Java SDK level.
// The host (the player or a test) sets what a phone would report.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsEditor,
        OSXEditor,
        Android,
        IPhonePlayer
    }

    public static class Screen
    {
        public static int width, height;
        public static Rect safeArea;
    }

    public static class Application
    {
        public static RuntimePlatform platform;
        public static string persistentDataPath;

        /// <summary>
        /// The folder that holds the shipped Resources folder.
        /// </summary>
        public static string dataPath => Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory);

        public static void OpenURL(string url)
        {
            Console.WriteLine("open URL " + url);
        }
    }

    /// <summary>
    /// Values live in PlayerPrefs.txt in persistentDataPath, a key and a value a line, so they
    /// outlive a run.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> values;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        private static Dictionary<string, string> Values => values ??= File.Exists(FilePath)
            ? File.ReadLines(FilePath).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        private static string Get(string key) => Values.TryGetValue(key, out string value) ? value : null;

        private static void Set(string key, string value)
        {
            Values[key] = value;
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0) => Get(key) is string value ? int.Parse(value) : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0) => Get(key) is string value ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Get(key) ?? defaultValue;

        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static void SetString(string key, string value) => Set(key, value);
    }

    public static class Resources
    {
        /// <summary>
        /// Reads dataPath/Resources/path.* whatever its extension; null when there is none.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { bytes = File.ReadAllBytes(file) } as T;
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
    }

    public static class ScreenCapture
    {
        /// <summary>
        /// Writes a blank PNG of the screen's size into persistentDataPath.
        /// </summary>
        public static void CaptureScreenshot(string filename)
        {
            MemoryStream pixels = new MemoryStream();
            byte[] row = new byte[1 + Screen.width * 3];
            using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Optimal))
            {
                for (int y = 0; y < Screen.height; y++)
                {
                    zlib.Write(row);
                }
            }
            string path = Path.Combine(Application.persistentDataPath, filename);
            using (FileStream file = File.Create(path))
            {
                file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
                WriteChunk(file, "IHDR", BigEndian(Screen.width).Concat(BigEndian(Screen.height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
                WriteChunk(file, "IDAT", pixels.ToArray());
                WriteChunk(file, "IEND", new byte[0]);
            }
            Console.WriteLine("screenshot " + path);
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] chunk = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = uint.MaxValue;
            foreach (byte b in chunk)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc >> 1) ^ ((crc & 1) * 0xEDB88320u);
                }
            }
            stream.Write(BigEndian(data.Length));
            stream.Write(chunk);
            stream.Write(BigEndian((int)~crc));
        }

        private static byte[] BigEndian(int value) => BitConverter.GetBytes(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(value));
    }

    public static class Handheld
    {
        public static void PlayFullScreenMovie(string path)
        {
            Console.WriteLine("play movie " + path);
        }
    }

    public class AndroidJavaClass
    {
        /// <summary>
        /// The SDK level the host gives; with none, the call fails as it does off a phone.
        /// </summary>
        public static int? sdkInt;

        private readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (sdkInt == null || className + "." + fieldName != "android.os.Build$VERSION.SDK_INT")
            {
                throw new InvalidOperationException("no Java static " + className + "." + fieldName);
            }
            return (T)(object)sdkInt.Value;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
