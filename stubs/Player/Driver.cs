// Stand-in for the Unity player: builds the first scene (GameFlow, GameUI), runs frames in real time and carries out
// the player's commands (screen, call, set, key, wait, quit), for the console program and for the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Player {
    public class Driver {
        /// <summary>Frames run after each command, so its result shows.</summary>
        public int FramesAfterCommand = 3;
        /// <summary>Real time follows game time (a frame of Engine.FrameTime takes at least that long).</summary>
        public bool RealTime = true;
        public bool QuitRequested { get; private set; }
        /// <summary>Runs at each boot before the scene is made, once the engine is fresh (e.g. to point the settings elsewhere).</summary>
        public Action BeforeScene;

        public GameFlow Flow { get; private set; }
        public GameUI UI { get; private set; }

        private readonly Stopwatch clock = new Stopwatch();
        private double nextFrameAt;

        private static readonly string[] DialogFields = { "loadingUI", "netErrorUI", "serverErrorUI", "exitGameUI", "messageActionUI" };
        /// <summary>GameFlow's overlays the player sees over the screens: the tutorial's talk and the newbie guide's pointer.</summary>
        private static readonly string[] OverlayFields = { "tutorialStepUI", "newbieStepUI" };

        /// <summary>
        /// The first scene, as Unity loads it: GameUI and GameFlow with their inspector fields filled (blank children), the
        /// popups under the overlay root and everything the code shows by SetActive(true) hidden. prefsFile: where
        /// PlayerPrefs are kept (null: memory only).
        /// </summary>
        public void Boot(string prefsFile = null) {
            if (s_InitialStatics == null) SnapshotGameStatics();
            else RestoreGameStatics();
            Engine.Reset();
            if (!System.IO.Directory.Exists(Resources.Root)) Resources.Root = BuiltResourcesRoot();
            PlayerPrefs.FilePath = prefsFile;
            if (BeforeScene != null) BeforeScene();
            QuitRequested = false;

            GameUI uiPrefab = Resources.Load<GameUI>("GameUI");
            HideSceneParts(uiPrefab);
            UI = Object.Instantiate(uiPrefab);
            UI.name = "GameUI";

            GameFlow flowPrefab = Resources.Load<GameFlow>("GameFlow");
            flowPrefab.objFPSCounter.SetActive(false);
            flowPrefab.tutorialStepUI.gameObject.SetActive(false);
            flowPrefab.newbieStepUI.gameObject.SetActive(false);
            flowPrefab.objButtonSkipClickStep.SetActive(false);
            Flow = Object.Instantiate(flowPrefab);
            Flow.name = "GameFlow";

            // The top bar's broadcast ticker is a scene object beside the screens (no code makes it); its banner starts faded out.
            BroadcastMessageUI ticker = Object.Instantiate(Resources.Load<BroadcastMessageUI>("BroadcastMessageUI"));
            ticker.name = "BroadcastMessageUI";
            ticker.transform.SetParent(UI.transform, false);
            ticker.groupBroadcast.alpha = 0;

            clock.Restart();
            nextFrameAt = 0;
            Frame();
        }

        private static List<(FieldInfo field, object value, object[] items)> s_InitialStatics;

        /// <summary>
        /// The game's static fields (instances, loaded tables and sprites, caches) as a new player process has them: its
        /// static initializers run, nothing else yet. Taken before the first boot.
        /// </summary>
        private static void SnapshotGameStatics() {
            const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            s_InitialStatics = new List<(FieldInfo, object, object[])>();
            foreach (Type t in typeof(GameFlow).Assembly.GetTypes()) {
                if (t.Name.Contains("<") || t.ContainsGenericParameters) continue;
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(statics)) {
                    if (f.IsLiteral || f.IsInitOnly) continue;
                    object v = f.GetValue(null);
                    object[] items = null;
                    if (v is IDictionary d) {
                        var entries = new List<object>();
                        for (IDictionaryEnumerator e = d.GetEnumerator(); e.MoveNext();) entries.Add(e.Entry);
                        items = entries.ToArray();
                    } else if (v is IList l) {
                        items = l.Cast<object>().ToArray();
                    }
                    s_InitialStatics.Add((f, v, items));
                }
            }
        }

        /// <summary>A later boot in the same process starts the game as a new process would: its statics as snapshot.</summary>
        private static void RestoreGameStatics() {
            foreach ((FieldInfo f, object v, object[] items) in s_InitialStatics) {
                f.SetValue(null, v);
                if (v is Array a) {
                    Array.Copy(items, a, items.Length);
                } else if (v is IDictionary d) {
                    d.Clear();
                    foreach (DictionaryEntry e in items) d.Add(e.Key, e.Value);
                } else if (v is IList l) {
                    l.Clear();
                    foreach (object o in items) l.Add(o);
                }
            }
        }

        /// <summary>The src/Resources folder of the tree this player was built from.</summary>
        private static string BuiltResourcesRoot() {
            return typeof(Driver).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "ResourcesRoot").Value;
        }

        /// <summary>The popups sit under RootOverlayUI, which the code shows and hides with them; all start hidden.</summary>
        private static void HideSceneParts(GameUI ui) {
            foreach (string field in DialogFields) {
                Component dialog = (Component)typeof(GameUI).GetField(field).GetValue(ui);
                dialog.transform.SetParent(ui.RootOverlayUI.transform, false);
                dialog.gameObject.SetActive(false);
            }
            ui.RootOverlayUI.SetActive(false);
            // The reward panel is one object with its overlay and its fade group: the code shows it by activating the
            // overlay and hides it by deactivating the fade group, and GameUI counts it as covering while it is active.
            GiftCodeRewardsUI rewards = ui.giftcodeRewardsUI;
            rewards.overlay = rewards.gameObject.GetComponent<Image>() ?? rewards.gameObject.AddComponent<Image>();
            rewards.canvasGroup = rewards.gameObject.GetComponent<CanvasGroup>() ?? rewards.gameObject.AddComponent<CanvasGroup>();
            // The multi reveal (ten draws) sits in the multi group: its root holds the two rows and the confirm button, which
            // the code shows when the reveal ends; its reward cells fade in by their CanvasGroup.
            rewards.objMultiRoot.transform.SetParent(rewards.objGroupMulti.transform, false);
            foreach (Transform part in new[] { rewards.rootMultiRow1, rewards.rootMultiRow2, rewards.objBtnConfirmMulti.transform }) {
                part.SetParent(rewards.objMultiRoot.transform, false);
            }
            foreach (Component cell in new Component[] { rewards.giftMultiAvatar, rewards.giftMultiResource, rewards.giftMultiItem, rewards.giftMultiGem, rewards.giftMultiEquip }) {
                cell.gameObject.AddComponent<CanvasGroup>();
            }
            // Each reward of the reveal gets a copy of the recruit effect prefab, whose animation reveals the reward.
            rewards.prefabEffectAnimMulti = Resources.Load<RecruitAnimEffect>("UI/RecruitAnimEffect");
            rewards.gameObject.SetActive(false);
        }

        // ---- frames ----
        /// <summary>One frame; in real time it waits until the frame is due, so sockets and HTTP answer between frames.</summary>
        public void Frame() {
            if (RealTime) {
                double wait = nextFrameAt - clock.Elapsed.TotalMilliseconds;
                if (wait > 0) Thread.Sleep((int)Math.Ceiling(wait));
                nextFrameAt = Math.Max(nextFrameAt, clock.Elapsed.TotalMilliseconds - 100) + Engine.FrameTime * 1000.0;
            }
            Engine.RunFrame();
            if (Application.QuitRequested && !QuitRequested) Quit();
        }

        /// <summary>Quits as the Unity player does: the scene's objects are destroyed (their OnDestroy runs), then the host stops.</summary>
        public void Quit() {
            QuitRequested = true;
            Engine.Quit();
        }

        public void Frames(int n) {
            for (int i = 0; i < n; i++) Frame();
        }

        /// <summary>Runs frames for the given game time.</summary>
        public void Wait(float seconds) {
            float end = Time.time + seconds;
            do { Frame(); } while (Time.time < end - 1e-5f);
        }

        /// <summary>Runs frames until cond holds (true) or the game time runs out (false).</summary>
        public bool WaitFor(Func<bool> cond, float seconds) {
            float end = Time.time + seconds;
            while (!cond()) {
                if (Time.time >= end) return false;
                Frame();
            }
            return true;
        }

        // ---- commands ----
        /// <summary>Carries out one command line and returns its output lines (empty when it has nothing to say).</summary>
        public string Run(string commandLine) {
            var output = new StringBuilder();
            List<string> words = Split(commandLine ?? string.Empty);
            if (words.Count == 0) return string.Empty;
            string verb = words[0];
            try {
                switch (verb) {
                    case "screen":
                        Describe(output);
                        break;
                    case "call":
                        if (words.Count < 2) throw new ArgumentException("call <Class>[#n].<Method> [args]");
                        Call(words[1], words.Skip(2).ToList(), output);
                        break;
                    case "set":
                        if (words.Count < 3) throw new ArgumentException("set <Class>[#n].<field> <value>");
                        Set(words[1], words[2]);
                        break;
                    case "key":
                        if (words.Count < 2) throw new ArgumentException("key <KeyCode>");
                        Input.SendKeyUp((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                        break;
                    case "wait":
                        if (words.Count < 2) throw new ArgumentException("wait <seconds>");
                        Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                        return output.ToString();
                    case "quit":
                        Quit();
                        return output.ToString();
                    default:
                        throw new ArgumentException("unknown command: " + verb);
                }
            } catch (Exception e) {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                output.Append("error: ").Append(e.GetType().Name).Append(": ").Append(e.Message).Append('\n');
            }
            Frames(FramesAfterCommand);
            return output.ToString();
        }

        // ---- screen ----
        /// <summary>The active screens (UIControllers) and GameUI's popups, in drawing order (the top one last).</summary>
        public List<string> Screens() {
            var list = new List<string>();
            foreach ((Component c, string label) in Panels()) list.Add(label);
            return list;
        }

        /// <summary>Active UIControllers and shown popups, with labels: a popup by its GameUI field, a screen by its class; the broadcast ticker while its banner shows; the reward panel while it shows.</summary>
        private List<(Component, string)> Panels() {
            var dialogs = new Dictionary<Component, string>();
            if (UI != null) {
                foreach (string field in DialogFields) {
                    var c = (Component)typeof(GameUI).GetField(field).GetValue(UI);
                    if (c != null) dialogs[c] = field;
                }
            }
            if (Flow != null) {
                foreach (string field in OverlayFields) {
                    var c = (Component)typeof(GameFlow).GetField(field).GetValue(Flow);
                    if (c != null) dialogs[c] = field;
                }
            }
            var result = new List<(Component, string)>();
            foreach (GameObject go in HierarchyOrder()) {
                foreach (Component c in go.GetComponents<Component>()) {
                    if (dialogs.TryGetValue(c, out string field)) result.Add((c, field));
                    else if (c is UIController) result.Add((c, c.GetType().Name));
                    else if (c is BroadcastMessageUI b && b.groupBroadcast.alpha > 0) result.Add((c, c.GetType().Name));
                    else if (c is GiftCodeRewardsUI) result.Add((c, c.GetType().Name));
                }
            }
            return result;
        }

        private void Describe(StringBuilder output) {
            foreach ((Component panel, string label) in Panels()) {
                bool isDialog = DialogFields.Contains(label) || OverlayFields.Contains(label);
                output.Append(isDialog ? "dialog " : "screen ").Append(label);
                if (isDialog) output.Append(" (").Append(panel.GetType().Name).Append(')');
                output.Append('\n');
                foreach (GameObject go in Walk(panel.gameObject, panel)) {
                    foreach (Component c in go.GetComponents<Component>()) {
                        string line = Describe(c);
                        if (line != null) output.Append("  ").Append(line).Append('\n');
                    }
                }
            }
        }

        private static string Describe(Component c) {
            if (c is Behaviour b && !b.enabled) return null;
            switch (c) {
                case TMP_InputField f: return "input " + c.name + ": " + Quote(f.text);
                case InputWSA w: return "input " + c.name + ": " + Quote(w.value);
                case Toggle t: return "toggle " + c.name + ": " + (t.isOn ? "on" : "off");
                case Slider s: return "slider " + c.name + ": " + s.value.ToString(CultureInfo.InvariantCulture);
                case TMP_Dropdown d: return "dropdown " + c.name + ": " + d.value.ToString(CultureInfo.InvariantCulture);
                case TMP_Text t:
                    if (string.IsNullOrEmpty(t.text) || IsInputLabel(c)) return null;
                    return "text " + c.name + ": " + Quote(t.text);
                case Text t:
                    if (string.IsNullOrEmpty(t.text) || IsInputLabel(c)) return null;
                    return "text " + c.name + ": " + Quote(t.text);
            }
            return null;
        }

        /// <summary>The label an input field writes its text into (shown as the input itself).</summary>
        private static bool IsInputLabel(Component c) {
            Transform p = c.transform.parent;
            return p != null && (p.GetComponent<TMP_InputField>() != null || p.GetComponent<InputWSA>() != null);
        }

        private static string Quote(string s) {
            return "\"" + (s ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "").Replace("\n", "\\n") + "\"";
        }

        /// <summary>Active objects of the scene, depth first in sibling order (the drawing order).</summary>
        public static IEnumerable<GameObject> HierarchyOrder() {
            foreach (GameObject root in Engine.RootGameObjects) {
                foreach (GameObject go in Walk(root, null)) yield return go;
            }
        }

        /// <summary>The active subtree of go; with owner set, subtrees of other panels (their own lines) and faded-out groups are left out.</summary>
        private static IEnumerable<GameObject> Walk(GameObject go, Component owner) {
            if (!go.activeInHierarchy) yield break;
            if (owner != null && go != owner.gameObject && (go.GetComponent<UIController>() != null || go.GetComponent<LoadingUI>() != null)) yield break;
            if (owner != null && go.GetComponent<CanvasGroup>() is CanvasGroup faded && faded.alpha <= 0f) yield break;
            yield return go;
            foreach (Transform child in go.transform) {
                foreach (GameObject g in Walk(child.gameObject, owner)) yield return g;
            }
        }

        // ---- call / set ----
        /// <summary>"Class", "Class#n": the n-th active instance of the class (0-based) in hierarchy order.</summary>
        private static object FindTarget(string spec, out Type type) {
            int n = 0;
            string name = spec;
            int hash = spec.IndexOf('#');
            if (hash >= 0) {
                name = spec.Substring(0, hash);
                n = int.Parse(spec.Substring(hash + 1), CultureInfo.InvariantCulture);
            }
            type = FindType(name);
            if (type == null) throw new ArgumentException("no class " + name);
            if (!typeof(Component).IsAssignableFrom(type)) return null;
            Type t = type;
            List<Component> found = HierarchyOrder().SelectMany(g => g.GetComponents<Component>()).Where(c => t.IsInstanceOfType(c)).ToList();
            if (n >= found.Count) throw new ArgumentException("no active " + name + (hash >= 0 ? "#" + n : string.Empty));
            return found[n];
        }

        private static Type FindType(string name) {
            Assembly[] order = { typeof(GameFlow).Assembly, typeof(Object).Assembly };
            foreach (Assembly a in order.Concat(AppDomain.CurrentDomain.GetAssemblies().Except(order))) {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                Type t = types.FirstOrDefault(x => x.FullName == name) ?? types.FirstOrDefault(x => x.Name == name);
                if (t != null) return t;
            }
            return null;
        }

        private static (string, string) SplitMember(string spec) {
            int dot = spec.LastIndexOf('.');
            if (dot <= 0 || dot == spec.Length - 1) throw new ArgumentException("expected <Class>[#n].<member>: " + spec);
            return (spec.Substring(0, dot), spec.Substring(dot + 1));
        }

        private const BindingFlags AnyMember = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;

        private void Call(string spec, List<string> args, StringBuilder output) {
            (string target, string methodName) = SplitMember(spec);
            object instance = FindTarget(target, out Type type);
            var candidates = new List<MethodInfo>();
            for (Type t = type; t != null; t = t.BaseType) {
                candidates.AddRange(t.GetMethods(AnyMember | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == methodName && !m.IsGenericMethodDefinition && (instance != null || m.IsStatic)));
            }
            if (candidates.Count == 0) throw new MissingMethodException(type.Name + "." + methodName);
            MethodInfo method = candidates.FirstOrDefault(m => m.GetParameters().Length == args.Count)
                ?? candidates.FirstOrDefault(m => m.GetParameters().Length > args.Count && m.GetParameters().Skip(args.Count).All(p => p.IsOptional));
            if (method == null) throw new ArgumentException(type.Name + "." + methodName + " takes no " + args.Count + " arguments");
            ParameterInfo[] ps = method.GetParameters();
            var values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++) values[i] = i < args.Count ? Convert(args[i], ps[i].ParameterType) : ps[i].DefaultValue;
            object result = method.Invoke(method.IsStatic ? null : instance, values);
            if (method.ReturnType != typeof(void)) output.Append("=> ").Append(Show(result)).Append('\n');
        }

        private void Set(string spec, string value) {
            (string target, string memberName) = SplitMember(spec);
            object instance = FindTarget(target, out Type type);
            // "field[i]": the i-th control of a list or array field.
            int bracket = memberName.IndexOf('[');
            int slot = bracket < 0 ? -1 : int.Parse(memberName.Substring(bracket + 1).TrimEnd(']'), CultureInfo.InvariantCulture);
            if (bracket >= 0) memberName = memberName.Substring(0, bracket);
            MemberInfo member = null;
            for (Type t = type; t != null && member == null; t = t.BaseType) {
                member = (MemberInfo)t.GetField(memberName, AnyMember | BindingFlags.DeclaredOnly) ?? t.GetProperty(memberName, AnyMember | BindingFlags.DeclaredOnly);
            }
            if (member == null) throw new MissingMemberException(type.Name, memberName);
            Type memberType = member is FieldInfo fi ? fi.FieldType : ((PropertyInfo)member).PropertyType;
            object current = member is FieldInfo f2 ? f2.GetValue(instance) : ((PropertyInfo)member).GetValue(instance);
            if (slot >= 0) current = ((IList)current)[slot];

            Component control = current as Component;
            if (current is GameObject go) {
                control = (Component)go.GetComponent<TMP_InputField>() ?? (Component)go.GetComponent<InputWSA>() ?? (Component)go.GetComponent<Toggle>()
                    ?? (Component)go.GetComponent<Slider>() ?? go.GetComponent<TMP_Dropdown>();
            }
            switch (control) {
                case TMP_InputField input: input.text = value; return;
                case InputWSA wsa: wsa.value = value; return;
                case InputWSAWrapper wrapper: wrapper.InputText = value; return;
                case Toggle toggle: toggle.isOn = (bool)Convert(value, typeof(bool)); return;
                case Slider slider: slider.value = (float)Convert(value, typeof(float)); return;
                case TMP_Dropdown dropdown: dropdown.value = (int)Convert(value, typeof(int)); return;
            }
            object v = Convert(value, memberType);
            if (member is FieldInfo field) field.SetValue(instance, v);
            else ((PropertyInfo)member).SetValue(instance, v);
        }

        /// <summary>A command word as a value of type t: numbers, bools, strings, enum names or numbers, "null", or "Class[#n]" for a scene object.</summary>
        private static object Convert(string s, Type t) {
            if (s == "null" && !t.IsValueType) return null;
            Type u = Nullable.GetUnderlyingType(t) ?? t;
            if (u == typeof(string) || u == typeof(object)) return s;
            if (u.IsEnum) {
                if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out long n)) return Enum.ToObject(u, n);
                return Enum.Parse(u, s, true);
            }
            if (u == typeof(bool)) {
                if (s == "1" || s.Equals("on", StringComparison.OrdinalIgnoreCase)) return true;
                if (s == "0" || s.Equals("off", StringComparison.OrdinalIgnoreCase)) return false;
                return bool.Parse(s);
            }
            if (u.IsPrimitive || u == typeof(decimal)) return System.Convert.ChangeType(s, u, CultureInfo.InvariantCulture);
            if (typeof(Component).IsAssignableFrom(u) || u == typeof(GameObject)) {
                object o = FindTarget(s, out Type _);
                if (u == typeof(GameObject)) return ((Component)o).gameObject;
                if (!u.IsInstanceOfType(o)) throw new ArgumentException(s + " is no " + u.Name);
                return o;
            }
            throw new ArgumentException("cannot pass \"" + s + "\" as " + u.Name);
        }

        private static string Show(object v) {
            if (v == null) return "null";
            if (v is string s) return Quote(s);
            if (v is bool b) return b ? "true" : "false";
            if (v is IFormattable f) return f.ToString(null, CultureInfo.InvariantCulture);
            if (v is IEnumerable e && !(v is IEnumerator)) return "[" + string.Join(", ", e.Cast<object>().Select(Show)) + "]";
            return v.ToString();
        }

        /// <summary>Command words: split on blanks; "double quoted" words keep their blanks (\" and \\ escape).</summary>
        public static List<string> Split(string line) {
            var words = new List<string>();
            var cur = new StringBuilder();
            bool inWord = false, quoted = false;
            for (int i = 0; i < line.Length; i++) {
                char ch = line[i];
                if (quoted) {
                    if (ch == '\\' && i + 1 < line.Length) cur.Append(line[++i]);
                    else if (ch == '"') quoted = false;
                    else cur.Append(ch);
                } else if (ch == '"') {
                    quoted = true;
                    inWord = true;
                } else if (char.IsWhiteSpace(ch)) {
                    if (inWord) { words.Add(cur.ToString()); cur.Clear(); inWord = false; }
                } else {
                    cur.Append(ch);
                    inWord = true;
                }
            }
            if (inWord) words.Add(cur.ToString());
            return words;
        }
    }
}
