// Stand-in for the Unity engine: the device side (Time, Input, Screen, PlayerPrefs, SystemInfo, Handheld, Debug, WWW, and the phone's Android bridge).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)Player.time; } }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode
    {
        Escape = 27,
        A = 97,
        D = 100
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    // Keys are held and one finger touches the screen by the start's typed lines (Player.Key, Player.Touch).
    public static class Input
    {
        // Each held key with the frame it went down in.
        internal static readonly Dictionary<KeyCode, int> held = new Dictionary<KeyCode, int>();
        // The finger's last report and the frame that sees it; later frames see it Stationary, or gone once it ended.
        internal static Touch? touch;
        internal static int touchFrame;

        public static int touchCount { get { return touch == null || touch.Value.phase >= TouchPhase.Ended && Player.frame > touchFrame ? 0 : 1; } }
        // Follows the finger, as on a phone.
        public static Vector3 mousePosition { get { return touch == null ? Vector3.zero : new Vector3(touch.Value.position.x, touch.Value.position.y); } }
        public static bool GetKey(KeyCode key) { return held.ContainsKey(key); }
        public static bool GetKeyDown(KeyCode key) { return held.TryGetValue(key, out int f) && f == Player.frame; }

        public static Touch GetTouch(int index)
        {
            if (index != 0 || touchCount == 0) throw new ArgumentException("Index out of bounds.");
            return Player.frame == touchFrame ? touch.Value : new Touch { position = touch.Value.position, phase = TouchPhase.Stationary };
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    // Kept as JSON in PlayerPrefs.json in the data folder.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string loadedFrom;

        static Dictionary<string, string> Prefs
        {
            get
            {
                string file = Path.Combine(Player.DataPath, "PlayerPrefs.json");
                if (file != loadedFrom)
                {
                    loadedFrom = file;
                    prefs = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
                }
                return prefs;
            }
        }

        static void Set(string key, string value)
        {
            Prefs[key] = value;
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(prefs));
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

        public static int GetInt(string key)
        {
            return Prefs.TryGetValue(key, out string v) && v.StartsWith("i:") ? int.Parse(v.Substring(2)) : 0;
        }

        public static string GetString(string key)
        {
            return Prefs.TryGetValue(key, out string v) && v.StartsWith("s:") ? v.Substring(2) : "";
        }

        public static void SetInt(string key, int value) { Set(key, "i:" + value); }
        public static void SetString(string key, string value) { Set(key, "s:" + value); }
    }

    public static class SystemInfo
    {
        // Made once per data folder and kept there.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Player.DataPath, "device-id");
                if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(file).Trim();
            }
        }
    }

    public enum FullScreenMovieControlMode
    {
        Full,
        Minimal,
        CancelOnInput,
        Hidden
    }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Player.Out.WriteLine("[movie] " + path);
            return true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Player.Out.WriteLine(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Log(message); }
    }

    // A real HTTP GET in the background; a coroutine yielding it resumes when it is done.
    public class WWW
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task task;

        public WWW(string url)
        {
            task = Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage r = await http.GetAsync(url))
                    {
                        text = await r.Content.ReadAsStringAsync();
                        if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    error = (e.InnerException ?? e).Message;
                }
            });
        }

        public bool isDone { get { return task.IsCompleted; } }
        public string error { get; private set; }
        public string text { get; private set; } = "";

        // Waits at most one frame's worth of real time, so frames keep pace with the request.
        internal bool Wait() { return task.Wait(20); }

        public static string EscapeURL(string s) { return HttpUtility.UrlEncode(s); }
    }

    // The phone: the activity and the SDKs' Java classes. Every call is accepted; Pay answers on the next frame.
    public class AndroidJavaObject : IDisposable
    {
        // Unpaid unless a test's own code says otherwise.
        public static bool PayAnswersPaid;

        internal readonly string className;

        internal AndroidJavaObject(string className) { this.className = className; }

        public void Call(string methodName, params object[] args)
        {
            Player.Out.WriteLine("phone: " + string.Join(" ", methodName, string.Join(" ", args)).TrimEnd());
            if (methodName != "Pay") return;
            string answer = PayAnswersPaid ? "OnPurchaseConfirm" : "OnPurchaseCancle";
            Player.NextFrame(() =>
            {
                GameObject shop = GameObject.Find("ShopUI");
                if (shop != null) shop.SendMessage(answer);
            });
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Player.Out.WriteLine("phone: " + methodName);
            return Accepted<T>();
        }

        // A bool answer is the call's acceptance; nothing else is invented.
        internal static T Accepted<T>() { return typeof(T) == typeof(bool) ? (T)(object)true : default(T); }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName) : default(T);
        }

        public void CallStatic(string methodName, params object[] args) { Player.Out.WriteLine("phone: " + methodName); }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Player.Out.WriteLine("phone: " + methodName);
            return Accepted<T>();
        }
    }
}
