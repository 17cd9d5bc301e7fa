// Stands in for Unity's device and engine services: Time, Application, Screen, Debug, PlayerPrefs, Input, keyboard, camera, textures, animator.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

    public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

    public static class Time
    {
        public static float time => (float)EngineHost.time;
        public static float deltaTime => EngineHost.FrameStep * timeScale;
        public static float unscaledDeltaTime => EngineHost.FrameStep;
        public static float timeScale { get; set; } = 1f;
    }

    public static class Application
    {
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        public static string persistentDataPath
        {
            get
            {
                // The folder comes from HUB_DATA_PATH and is created on every read, whereas Unity
                // uses a fixed folder for each platform.
                string path = Path.GetFullPath(EngineHost.Setting("HUB_DATA_PATH", "hubdata"));
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string version => EngineHost.Setting("HUB_APP_VERSION", "1.0.0");
        public static NetworkReachability internetReachability => EngineHost.Setting("HUB_OFFLINE", "") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;

        public static void Quit()
        {
            // Quit only logs and sets EngineHost.QuitRequested here, whereas in a Unity player it
            // closes the application.
            Console.Out.WriteLine("Application.Quit");
            EngineHost.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("OpenURL: " + url);
            EngineHost.LastOpenedURL = url;
        }

        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback callback)
        {
            EngineHost.Later(() => callback(EngineHost.Setting("HUB_AD_ID", "local-ad-0001"), true, ""));
            return true;
        }
    }

    public static class Screen
    {
        public static int width => Size(0);
        public static int height => Size(1);

        /// <summary>
        /// The size is parsed from the HUB_SCREEN setting written as WIDTHxHEIGHT, for example
        /// 1080x1920, instead of being read from the device.
        /// </summary>
        static int Size(int part) => int.Parse(EngineHost.Setting("HUB_SCREEN", "1080x1920").Split('x')[part]);
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => EngineHost.Setting("HUB_DEVICE_ID", "local-device-0001");
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(Text(message));
        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + Text(message));
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + Text(message));
        public static void LogException(Exception exception) => Console.Out.WriteLine("Exception: " + exception);

        static string Text(object message) => message == null ? "Null" : message.ToString();
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => EngineHost.keysNow.Contains(key);
    }

    // Kept in <persistentDataPath>/playerprefs.json, written on each change.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> prefs;
        static string file;

        static Dictionary<string, object> Prefs
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (prefs == null || path != file)
                {
                    file = path;
                    prefs = new Dictionary<string, object>();
                    if (File.Exists(path))
                        foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateObject())
                            prefs[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.TryGetInt32(out int i) ? i : (object)p.Value.GetSingle();
                }
                return prefs;
            }
        }

        /// <summary>
        /// Every Set writes the whole file at once, whereas Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        static void Set(string key, object value)
        {
            Prefs[key] = value;
            Save();
        }

        public static void Save()
        {
            Dictionary<string, object> values = Prefs;
            File.WriteAllText(file, JsonSerializer.Serialize(values));
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Prefs.TryGetValue(key, out object v) && (v is float || v is int) ? Convert.ToSingle(v) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
    }

    public class TouchScreenKeyboard
    {
        public enum Status { Visible, Done, Canceled, LostFocus }

        internal static TouchScreenKeyboard current;

        public string text { get; set; }
        public bool active { get; set; }
        public Status status { get; private set; }
        int characterLimit;

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "", int characterLimit = 0)
        {
            current = new TouchScreenKeyboard { text = text ?? "", active = true, status = Status.Visible, characterLimit = characterLimit };
            Console.Out.WriteLine("Keyboard open (" + keyboardType + ")");
            return current;
        }

        internal void Type(string typed)
        {
            text = characterLimit > 0 && typed.Length > characterLimit ? typed.Substring(0, characterLimit) : typed;
            status = Status.Done;
            active = false;
            current = null;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// A camera is created when none exists, whereas Unity's Camera.main gives null when no
        /// camera is tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>() ?? new GameObject("Main Camera").AddComponent<Camera>();

        /// <summary>
        /// Both conversions return the position unchanged, whereas Unity projects it through the
        /// camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class Canvas : Behaviour
    {
    }

    public class Renderer : Component
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Collision2D
    {
        public Collision2D(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Reads the size from PNG (IHDR) or JPEG (SOF marker) bytes; other bytes leave the texture as it was.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24)
                return false;
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = Big(data, 16, 4);
                height = Big(data, 20, 4);
                return true;
            }
            if (data[0] != 0xFF || data[1] != 0xD8)
                return false;
            for (int i = 2; i + 8 < data.Length && data[i] == 0xFF; i += 2 + Big(data, i + 2, 2))
            {
                byte marker = data[i + 1];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    height = Big(data, i + 5, 2);
                    width = Big(data, i + 7, 2);
                    return true;
                }
            }
            return false;
        }

        static int Big(byte[] data, int at, int count)
        {
            int value = 0;
            for (int i = 0; i < count; i++)
                value = (value << 8) | data[at + i];
            return value;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            // The rect, pivot and pixelsPerUnit arguments are ignored here, whereas Unity builds
            // the sprite from them.
            return new Sprite { texture = texture };
        }
    }

    // Keeps its parameters; When(...) stands in for the clips' animation events.
    public class Animator : Behaviour
    {
        class Hook
        {
            public string parameter;
            public object value;
            public Action action;
            public float delay;
        }

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        List<Hook> hooks = new List<Hook>();

        public void SetTrigger(string name)
        {
            parameters[name] = true;
            Fire(name, true);
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
            Fire(name, value);
        }

        public bool GetBool(string name)
        {
            return parameters.TryGetValue(name, out object v) && v is bool b && b;
        }

        // When SetBool(parameter, value) (value null: any SetBool or SetTrigger of it) the action runs `delay` seconds later.
        public void When(string parameter, object value, Action action, float delay = 0f)
        {
            hooks.Add(new Hook { parameter = parameter, value = value, action = action, delay = delay });
        }

        void Fire(string name, object value)
        {
            if (!isActiveAndEnabled)
                return;
            foreach (Hook h in hooks)
                if (h.parameter == name && (h.value == null || h.value.Equals(value)))
                    EngineHost.Later(h.delay, h.action);
        }
    }
}
