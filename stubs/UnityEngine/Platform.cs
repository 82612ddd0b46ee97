// Stand-in for the Unity engine: Application, Screen, Input, PlayerPrefs, Debug, WWW/WWWForm and the Android bridge (which answers nothing).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine {
    public enum RuntimePlatform {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20,
        WP8Player = 21,
    }

    public enum SystemLanguage { English = 10, Vietnamese = 39, ChineseTraditional = 41, Unknown = 43 }

    public static class Application {
        private static readonly List<string> s_OpenedUrls = new List<string>();

        /// <summary>The stand-in runs off-device, as a desktop player.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
        public static int targetFrameRate { get; set; } = -1;
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool runInBackground { get; set; }
        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "com.standin.game";
        public static string productName { get; set; } = "Game";
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-standin");
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        /// <summary>Set by Quit; the host reads it and stops.</summary>
        public static bool QuitRequested { get; set; }
        /// <summary>Every URL passed to OpenURL, in order.</summary>
        public static IReadOnlyList<string> OpenedUrls { get { return s_OpenedUrls; } }

        public static void Quit() {
            QuitRequested = true;
            Debug.Log("Application.Quit");
        }

        public static void Quit(int exitCode) { Quit(); }

        public static void OpenURL(string url) {
            s_OpenedUrls.Add(url);
            Debug.Log("Application.OpenURL " + url);
        }
    }

    public static class Screen {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static float dpi { get { return 160f; } }
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; }

        public static void SetResolution(int w, int h, bool fullscreen) {
            width = w;
            height = h;
            fullScreen = fullscreen;
        }
    }

    public static class SleepTimeout {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum KeyCode {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319,
        Mouse0 = 323, Mouse1 = 324,
    }

    /// <summary>No keys, no touches, unless the host sends them.</summary>
    public static class Input {
        private static readonly HashSet<KeyCode> s_Pending = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_ThisFrame = new HashSet<KeyCode>();
        private static bool s_MouseDown;

        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get { return 0; } }
        public static bool anyKey { get { return s_ThisFrame.Count > 0; } }
        public static bool anyKeyDown { get { return s_ThisFrame.Count > 0; } }

        /// <summary>Host: the key is pressed and released during the next frame (GetKeyUp/GetKeyDown/GetKey true then).</summary>
        public static void SendKeyUp(KeyCode key) { s_Pending.Add(key); }

        /// <summary>Host: the state of mouse button 0 and the pointer position the game reads.</summary>
        public static void SetMouse(bool down, Vector3 position) {
            s_MouseDown = down;
            mousePosition = position;
        }

        public static bool GetKeyUp(KeyCode key) { return s_ThisFrame.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_ThisFrame.Contains(key); }
        public static bool GetKey(KeyCode key) { return s_ThisFrame.Contains(key); }
        public static bool GetMouseButton(int button) { return button == 0 && s_MouseDown; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }

        internal static void BeginFrame() {
            s_ThisFrame.Clear();
            s_ThisFrame.UnionWith(s_Pending);
            s_Pending.Clear();
        }

        internal static void EndFrame() { s_ThisFrame.Clear(); }

        internal static void Clear() {
            s_Pending.Clear();
            s_ThisFrame.Clear();
            s_MouseDown = false;
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>Values in memory; with FilePath set, loaded from and saved to that JSON file.</summary>
    public static class PlayerPrefs {
        private static Dictionary<string, object> s_Values;
        private static string s_FilePath;

        /// <summary>Host: a file to keep the prefs in (null: memory only). Setting it loads the file if it exists.</summary>
        public static string FilePath {
            get { return s_FilePath; }
            set {
                s_FilePath = value;
                s_Values = null;
            }
        }

        private static Dictionary<string, object> Values {
            get {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                if (s_FilePath != null && File.Exists(s_FilePath)) {
                    using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(s_FilePath))) {
                        foreach (JsonProperty p in doc.RootElement.EnumerateObject()) {
                            switch (p.Value.ValueKind) {
                                case JsonValueKind.String: s_Values[p.Name] = p.Value.GetString(); break;
                                case JsonValueKind.Number:
                                    if (p.Value.TryGetInt32(out int i)) s_Values[p.Name] = i;
                                    else s_Values[p.Name] = (float)p.Value.GetDouble();
                                    break;
                            }
                        }
                    }
                }
                return s_Values;
            }
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) {
            if (!Values.TryGetValue(key, out object v)) return defaultValue;
            return v is float f ? f : v is int i ? i : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save() {
            if (s_FilePath == null) return;
            string dir = Path.GetDirectoryName(Path.GetFullPath(s_FilePath));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            using (var ms = new MemoryStream()) {
                using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true })) {
                    w.WriteStartObject();
                    foreach (var p in Values) {
                        switch (p.Value) {
                            case int i: w.WriteNumber(p.Key, i); break;
                            case float f: w.WriteNumber(p.Key, f); break;
                            default: w.WriteString(p.Key, (string)p.Value); break;
                        }
                    }
                    w.WriteEndObject();
                }
                File.WriteAllBytes(s_FilePath, ms.ToArray());
            }
        }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    /// <summary>Lines to standard output, flushed at once.</summary>
    public static class Debug {
        private static readonly object s_Lock = new object();

        public static bool isDebugBuild { get { return true; } }

        private static void Write(string prefix, object message) {
            lock (s_Lock) {
                Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
                Console.Out.Flush();
            }
        }

        public static void Log(object message) { Write(string.Empty, message); }
        public static void Log(object message, Object context) { Write(string.Empty, message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }
        public static void LogException(Exception exception, Object context) { Write("Exception: ", exception); }
        public static void LogFormat(string format, params object[] args) { Write(string.Empty, string.Format(CultureInfo.InvariantCulture, format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { Write("Warning: ", string.Format(CultureInfo.InvariantCulture, format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(CultureInfo.InvariantCulture, format, args)); }
        public static void Assert(bool condition) { if (!condition) Write("Assertion failed", string.Empty); }
        public static void Assert(bool condition, object message) { if (!condition) Write("Assertion failed: ", message); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void Break() { }
    }

    /// <summary>Fields for a POST, sent as application/x-www-form-urlencoded.</summary>
    public class WWWForm {
        internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(CultureInfo.InvariantCulture)); }

        public Dictionary<string, string> headers {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }

        public byte[] data {
            get {
                string body = string.Join("&", m_Fields.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
                return Encoding.UTF8.GetBytes(body);
            }
        }
    }

    /// <summary>An HTTP request run on a task; a coroutine waits on it until it is done.</summary>
    public class WWW : CustomYieldInstruction, IDisposable {
        private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private readonly Task m_Task;
        private byte[] m_Bytes = new byte[0];
        private string m_Error;
        private Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers) {
            this.url = url;
            m_Task = Task.Run(() => Send(url, postData, headers));
        }

        private async Task Send(string address, byte[] postData, Dictionary<string, string> headers) {
            try {
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, address);
                string contentType = null;
                if (headers != null) {
                    foreach (var h in headers) {
                        if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) { contentType = h.Value; continue; }
                        request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
                if (postData != null) {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
                }
                using (HttpResponseMessage response = await s_Client.SendAsync(request).ConfigureAwait(false)) {
                    m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    var rh = new Dictionary<string, string>();
                    foreach (var h in response.Headers.Concat(response.Content.Headers)) rh[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    rh["STATUS"] = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    m_ResponseHeaders = rh;
                    if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            } catch (Exception e) {
                m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
        }

        public string url { get; }
        public bool isDone { get { return m_Task.IsCompleted; } }
        public override bool keepWaiting { get { return !m_Task.IsCompleted; } }
        public float progress { get { return isDone ? 1f : 0f; } }

        /// <summary>Null when the request succeeded.</summary>
        public string error { get { return isDone ? m_Error : null; } }
        public byte[] bytes { get { return isDone ? m_Bytes : new byte[0]; } }

        public string text {
            get {
                if (!isDone) return string.Empty;
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }

        public Dictionary<string, string> responseHeaders { get { return m_ResponseHeaders; } }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }

        public void Dispose() { }
    }

    // ---- Android bridge: off-device it answers nothing ----
    public delegate void AndroidJavaRunnable();

    /// <summary>A Java object off-device: calls do nothing; results are default values (a blank AndroidJavaObject where one is asked for).</summary>
    public class AndroidJavaObject : IDisposable {
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        internal string className { get; }

        internal static T Nothing<T>() {
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
                return (T)(object)new AndroidJavaObject("java.lang.Object");
            return default(T);
        }

        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return Nothing<T>(); }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return Nothing<T>(); }
        public T Get<T>(string fieldName) { return Nothing<T>(); }
        public void Set<T>(string fieldName, T val) { }
        public T GetStatic<T>(string fieldName) { return Nothing<T>(); }
        public void SetStatic<T>(string fieldName, T val) { }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaProxy {
        public AndroidJavaProxy(string javaInterface) { }
    }
}
