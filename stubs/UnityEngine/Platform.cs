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
        WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20,
        WP8Player = 21,
    }

    public static class Application {
        private static readonly List<string> s_OpenedUrls = new List<string>();

        /// <summary>The stand-in runs off-device, as a desktop player.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Set by Quit; the host reads it and stops.</summary>
        public static bool QuitRequested { get; set; }
        /// <summary>Every URL passed to OpenURL, in order.</summary>
        public static IReadOnlyList<string> OpenedUrls { get { return s_OpenedUrls; } }

        internal static void Reset() {
            QuitRequested = false;
            s_OpenedUrls.Clear();
        }

        public static void Quit() {
            QuitRequested = true;
            Debug.Log("Application.Quit");
        }

        /// <summary>
        /// Nothing is opened: the URL is only recorded and logged. Unity hands it to the system to
        /// open.
        /// </summary>
        public static void OpenURL(string url) {
            s_OpenedUrls.Add(url);
            Debug.Log("Application.OpenURL " + url);
        }
    }

    public static class Screen {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;

        /// <summary>Host: the screen size the game reads.</summary>
        public static void SetResolution(int w, int h, bool fullscreen) {
            // The size changes at once and fullscreen is ignored. Unity applies a resolution
            // switch only when the current frame ends.
            width = w;
            height = h;
        }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    /// <summary>No keys, no touches, unless the host sends them.</summary>
    public static class Input {
        private static readonly HashSet<KeyCode> s_Pending = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_ThisFrame = new HashSet<KeyCode>();
        private static bool s_MouseDown;

        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get; private set; }

        /// <summary>Host: the key is released during the next frame (GetKeyUp true then).</summary>
        public static void SendKeyUp(KeyCode key) { s_Pending.Add(key); }

        /// <summary>Host: the state of mouse button 0 and the pointer position the game reads.</summary>
        public static void SetMouse(bool down, Vector3 position) {
            s_MouseDown = down;
            mousePosition = position;
        }

        public static bool GetKeyUp(KeyCode key) { return s_ThisFrame.Contains(key); }
        /// <summary>
        /// Only button 0 can ever read as down. Unity also reports the right and middle mouse
        /// buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && s_MouseDown; }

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
        private static readonly JsonSerializerOptions s_Indented = new JsonSerializerOptions { WriteIndented = true };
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
                            if (p.Value.ValueKind == JsonValueKind.String) s_Values[p.Name] = p.Value.GetString();
                            else if (p.Value.ValueKind == JsonValueKind.Number) s_Values[p.Name] = p.Value.GetInt32();
                        }
                    }
                }
                return s_Values;
            }
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void Save() {
            if (s_FilePath == null) return;
            string dir = Path.GetDirectoryName(Path.GetFullPath(s_FilePath));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(s_FilePath, JsonSerializer.Serialize(Values, s_Indented));
        }
    }

    /// <summary>Lines to standard output, flushed at once.</summary>
    public static class Debug {
        private static readonly object s_Lock = new object();

        private static void Write(string prefix, object message) {
            lock (s_Lock) {
                Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
                Console.Out.Flush();
            }
        }

        public static void Log(object message) { Write(string.Empty, message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }
        public static void LogFormat(string format, params object[] args) { Write(string.Empty, string.Format(CultureInfo.InvariantCulture, format, args)); }
    }

    /// <summary>Fields for a POST, sent as application/x-www-form-urlencoded.</summary>
    public class WWWForm {
        internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty)); }

        internal byte[] data {
            get {
                string body = string.Join("&", m_Fields.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
                return Encoding.UTF8.GetBytes(body);
            }
        }
    }

    /// <summary>An HTTP request run on a task; a coroutine waits on it until it is done.</summary>
    public class WWW : CustomYieldInstruction {
        private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private readonly Task m_Task;
        private byte[] m_Bytes = new byte[0];
        private string m_Error;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers) {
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
                    if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            } catch (Exception e) {
                m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
        }

        public override bool keepWaiting { get { return !m_Task.IsCompleted; } }

        /// <summary>Null when the request succeeded.</summary>
        public string error { get { return isDone ? m_Error : null; } }

        /// <summary>
        /// This is private here, while Unity's WWW exposes isDone publicly.
        /// </summary>
        private bool isDone { get { return m_Task.IsCompleted; } }

        public string text {
            get {
                if (!isDone) return string.Empty;
                // The body is always decoded as UTF-8, with a leading byte-order mark dropped.
                // Unity's WWW takes the encoding from the response's charset when one is given.
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }
    }

    // ---- Android bridge: off-device it answers nothing ----
    public delegate void AndroidJavaRunnable();

    /// <summary>A Java object off-device: calls do nothing; results are default values (a blank AndroidJavaObject where one is asked for).</summary>
    public class AndroidJavaObject : IDisposable {
        public AndroidJavaObject(string className, params object[] args) { }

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
        public T GetStatic<T>(string fieldName) { return Nothing<T>(); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
