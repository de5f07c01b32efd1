// Stand-in for UnityEngine's runtime services: Debug, Application, Screen, QualitySettings,
// Cursor, RenderSettings, GUI, ScreenCapture and the inspector attributes. Plain: they hold
// values and print; nothing is drawn.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Where log lines go; the host prints them, tests may silence them.</summary>
        public static TextWriter output = Console.Error;
        public static void Log(object message) => output?.WriteLine("[log] " + message);
        public static void LogError(object message) => output?.WriteLine("[error] " + message);
        /// <summary>
        /// Both draw nothing here, while Unity shows these lines in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawRay(Vector3 a, Vector3 d) { }
    }

    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, Czech, English, German, Polish, Portuguese, Russian, Spanish, Turkish }

    public static class Application
    {
        /// <summary>
        /// This is fixed at false, as in a built player, while Unity gives true when running inside
        /// the editor.
        /// </summary>
        public static bool isEditor => false;
        /// <summary>
        /// This is a settable field with a fixed start value, while Unity's systemLanguage is
        /// read-only and comes from the operating system.
        /// </summary>
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static bool quitRequested;
        /// <summary>Addresses handed to OpenURL, newest last.</summary>
        public static readonly System.Collections.Generic.List<string> openedUrls = new System.Collections.Generic.List<string>();
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "Program");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        /// <summary>
        /// This only records and prints the address, while Unity hands it to the operating system
        /// to open.
        /// </summary>
        public static void OpenURL(string url) { openedUrls.Add(url); Console.WriteLine("[open url] " + url); }
        /// <summary>
        /// This only sets quitRequested and prints, while in a built player Unity's Quit shuts the
        /// application down.
        /// </summary>
        public static void Quit() { quitRequested = true; Console.WriteLine("[quit]"); }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static Resolution[] resolutions { get; } =
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };
        /// <summary>
        /// The new size shows at once here, while Unity applies a resolution change only when the
        /// current frame ends.
        /// </summary>
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public enum ShadowQuality { Disable, All = 2 }
    public enum ShadowResolution { Low, Medium, High, VeryHigh }
    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
        public static int masterTextureLimit { get; set; }
        public static ShadowResolution shadowResolution { get; set; } = ShadowResolution.High;
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
        public static int vSyncCount { get; set; } = 1;
    }

    public enum CursorMode { Auto }
    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static Texture2D current;
        public static void SetCursor(Texture2D tex, Vector2 hotspot, CursorMode mode) { current = tex; }
    }

    public enum FogMode { Exponential = 2, ExponentialSquared }
    public static class RenderSettings
    {
        public static float ambientIntensity { get; set; } = 1;
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.gray;
        public static float fogDensity { get; set; } = 0.01f;
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
    }

    public class GUIStyleState { public Color textColor = Color.black; }
    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyle(GUIStyle other) { fontSize = other.fontSize; normal = new GUIStyleState { textColor = other.normal.textColor }; }
    }
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static void Label(Rect r, string text, GUIStyle style) { }
    }

    public static class ScreenCapture
    {
        // A 1x1 white PNG: the blank placeholder for the picture the game would capture.
        internal static readonly byte[] blankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");
        public static void CaptureScreenshot(string path) => File.WriteAllBytes(path, blankPng);
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
}
