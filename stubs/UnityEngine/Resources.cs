// Stand-in for the Unity engine: Resources (files under a root folder, ScriptableObjects from JSON, prefabs made from class names) and the asset types.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace UnityEngine {
    /// <summary>
    /// Load(path) reads Root/path: a .bytes/.txt/.json/.csv/.xml file is a TextAsset; a .json file whose name (or the
    /// asked type) is a ScriptableObject class is that object with its fields read from the JSON; a name that is a
    /// MonoBehaviour class (a language suffix such as _EN stripped) is a prefab made for that class (one in a UI
    /// folder is a screen, so its root also carries a Canvas and a GraphicRaycaster), and then takes the designer's
    /// inspector values from Root/path.values.json when there is one (Prefabs.ApplyValues); sprites,
    /// textures, audio and materials are blank placeholders.
    /// </summary>
    public static class Resources {
        private static string s_Root;
        private static readonly Dictionary<string, List<Object>> s_Cache = new Dictionary<string, List<Object>>();
        private static readonly string[] s_TextExtensions = { ".bytes", ".txt", ".json", ".csv", ".xml", ".html", ".htm", ".yaml" };

        /// <summary>The folder that stands for the project's Resources folders. Default: the nearest src/Resources above the current or the program's folder.</summary>
        public static string Root {
            get {
                if (s_Root == null) s_Root = FindDefaultRoot();
                return s_Root;
            }
            set {
                s_Root = value;
                s_Cache.Clear();
            }
        }

        private static string FindDefaultRoot() {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory }) {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent) {
                    string p = Path.Combine(d.FullName, "src", "Resources");
                    if (Directory.Exists(p)) return p;
                    if (d.Name == "src" && Directory.Exists(Path.Combine(d.FullName, "Resources"))) return Path.Combine(d.FullName, "Resources");
                }
            }
            return Path.Combine(Directory.GetCurrentDirectory(), "src", "Resources");
        }

        internal static void ClearCache() { s_Cache.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance) {
            if (s_Cache.TryGetValue(path, out List<Object> cached)) {
                foreach (Object o in cached) {
                    if (Object.IsNull(o)) continue;
                    if (systemTypeInstance.IsInstanceOfType(o)) return o;
                    if (o is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance)) {
                        Component c = go.GetComponent(systemTypeInstance);
                        if (c != null) return c;
                    }
                    if (o is Component comp && systemTypeInstance == typeof(GameObject)) return comp.gameObject;
                }
            }
            Object result = LoadUncached(path, systemTypeInstance);
            if (result != null) {
                if (!s_Cache.TryGetValue(path, out List<Object> list)) s_Cache[path] = list = new List<Object>();
                list.Add(result is Component rc ? rc.gameObject : result);
            }
            return result;
        }

        public static ResourceRequest LoadAsync(string path) { return new ResourceRequest(Load(path)); }
        /// <summary>Forgets the asset, so the next Load reads it again.</summary>
        public static void UnloadAsset(Object assetToUnload) {
            if (ReferenceEquals(assetToUnload, null)) return;
            foreach (List<Object> list in s_Cache.Values) list.RemoveAll(o => ReferenceEquals(o, assetToUnload));
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        // ---- the loading rules ----
        private static Object LoadUncached(string path, Type type) {
            string name = LastPart(path);
            string file = FindFile(path);

            if (typeof(TextAsset).IsAssignableFrom(type)) {
                return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = name };
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type)) {
                Type soType = type;
                if (type.IsAbstract || type == typeof(ScriptableObject)) soType = FindType(name, typeof(ScriptableObject));
                if (soType == null || soType.IsAbstract) return null;
                string json = FindFile(path, ".json") ?? (file != null && file.EndsWith(".asset") ? file : null);
                return json == null ? null : LoadScriptableObject(soType, json, name);
            }
            if (type == typeof(Object)) {
                Type soType = FindType(name, typeof(ScriptableObject));
                string json = FindFile(path, ".json");
                if (soType != null && json != null) return LoadScriptableObject(soType, json, name);
                if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = name };
                Type mb = Prefabs.ClassOf(FindFile(path, Prefabs.ValuesExtension)) ?? FindType(name, typeof(MonoBehaviour)) ?? FindType(StripLanguage(name), typeof(MonoBehaviour));
                GameObject prefab = Prefabs.Build(mb, name);
                Prefabs.MakeScreen(prefab, path);
                Prefabs.ApplyValues(prefab, mb, FindFile(path, Prefabs.ValuesExtension));
                return prefab;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) {
                Type mb = Prefabs.ClassOf(FindFile(path, Prefabs.ValuesExtension)) ?? FindType(name, typeof(MonoBehaviour)) ?? FindType(StripLanguage(name), typeof(MonoBehaviour));
                if (typeof(Component).IsAssignableFrom(type) && (mb == null || !type.IsAssignableFrom(mb))) {
                    mb = type.IsAbstract ? null : type;
                    if (mb == null) return null;
                }
                GameObject prefab = Prefabs.Build(mb, name);
                Prefabs.MakeScreen(prefab, path);
                Prefabs.ApplyValues(prefab, mb, FindFile(path, Prefabs.ValuesExtension));
                if (type == typeof(GameObject)) return prefab;
                return prefab.GetComponent(type);
            }
            return Prefabs.Placeholder(type, name);
        }

        private static Object LoadScriptableObject(Type type, string jsonFile, string name) {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = name;
            string text = File.ReadAllText(jsonFile, Encoding.UTF8);
            using (JsonDocument doc = JsonDocument.Parse(text, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true })) {
                Serialization.FillFromJson(so, doc.RootElement);
            }
            Serialization.FillDefaults(so, 0);
            Engine.Invoke(so, "Awake");
            Engine.Invoke(so, "OnEnable");
            return so;
        }

        internal static string LastPart(string path) {
            string p = path.Replace('\\', '/').TrimEnd('/');
            int i = p.LastIndexOf('/');
            return i < 0 ? p : p.Substring(i + 1);
        }

        internal static string StripLanguage(string name) {
            return Regex.Replace(name, "_[A-Z]{2}$", string.Empty);
        }

        private static string FindFile(string path, params string[] extensions) {
            if (extensions.Length == 0) extensions = s_TextExtensions;
            string basePath = Path.Combine(Root, path.Replace('\\', '/'));
            foreach (string ext in extensions) {
                if (File.Exists(basePath + ext)) return basePath + ext;
            }
            return null;
        }

        private static Dictionary<string, List<Type>> s_Types;
        private static int s_AssemblyCount;

        /// <summary>A class named name deriving from baseType in any loaded assembly (the game's first).</summary>
        internal static Type FindType(string name, Type baseType) {
            Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
            if (s_Types == null || asms.Length != s_AssemblyCount) {
                // Assemblies the program references but has not touched yet count too.
                foreach (Assembly a in asms.ToArray()) {
                    if (a.IsDynamic) continue;
                    foreach (AssemblyName n in a.GetReferencedAssemblies()) {
                        if (asms.Any(x => x.GetName().Name == n.Name)) continue;
                        try { Assembly.Load(n); } catch (Exception) { }
                    }
                }
                asms = AppDomain.CurrentDomain.GetAssemblies();
                s_AssemblyCount = asms.Length;
                s_Types = new Dictionary<string, List<Type>>();
                foreach (Assembly a in asms) {
                    if (a.IsDynamic) continue;
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    foreach (Type t in types) {
                        if (!typeof(Object).IsAssignableFrom(t)) continue;
                        if (!s_Types.TryGetValue(t.Name, out List<Type> list)) s_Types[t.Name] = list = new List<Type>();
                        list.Add(t);
                    }
                }
            }
            if (!s_Types.TryGetValue(name, out List<Type> found)) return null;
            return found.Where(t => baseType.IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition)
                .OrderBy(t => t.Assembly == Serialization.EngineAssembly ? 1 : 0).FirstOrDefault();
        }
    }

    /// <summary>Prefabs made from a MonoBehaviour class: the component and, for its Unity-object fields, blank children named after them.</summary>
    internal static class Prefabs {
        private const int MaxDepth = 4;

        /// <summary>An inactive-in-scene GameObject (so nothing wakes before it is instantiated) carrying a component of type mb (if any).</summary>
        internal static GameObject Build(Type mb, string name) {
            GameObject go = GameObject.CreatePrefabAsset(name);
            if (mb != null) {
                Component c = go.AddComponent(mb);
                Setup(c, 0, new List<Type> { mb });
            }
            return go;
        }

        private static void Setup(Component c, int depth, List<Type> stack) {
            c.StandInSetup();
            if (c.GetType().Assembly == Serialization.EngineAssembly) return;
            Serialization.FillDefaults(c, 0);
            FillFields(c, c.gameObject, depth, stack, 0);
            AddAskedComponents(c, depth, stack);
        }

        /// <summary>
        /// What the class's own code asks of its object, read from its methods: `GetComponent&lt;T&gt;()` on itself
        /// (or on its gameObject/transform) gets a T beside it, `GetComponent(s)InChildren&lt;T&gt;()` a child carrying
        /// a T when none is there yet. The real prefab would hold these.
        /// </summary>
        private static void AddAskedComponents(Component c, int depth, List<Type> stack) {
            foreach ((string kind, Type t) in AskedComponents(c.GetType())) {
                Type ct = Concrete(t);
                if (ct == null || !typeof(Component).IsAssignableFrom(ct) || typeof(Transform).IsAssignableFrom(ct)) continue;
                if (kind == "self") {
                    if (c.gameObject.GetComponent(t) != null) continue;
                    if (typeof(UI.Graphic).IsAssignableFrom(ct) && c.gameObject.GetComponent<UI.Graphic>() != null) continue;
                    Component added = c.gameObject.AddComponent(ct);
                    if (ct.Assembly == Serialization.EngineAssembly) added.StandInSetup();
                    else if (!stack.Contains(ct) && depth < MaxDepth) Setup(added, depth + 1, new List<Type>(stack) { ct });
                    FirstChild(c.gameObject, ct);
                } else {
                    if (c.gameObject.GetComponentInChildren(t, true) != null) continue;
                    if (ct.Assembly != Serialization.EngineAssembly && (stack.Contains(ct) || depth >= MaxDepth)) continue;
                    GameObject child = Child(c.gameObject, ct.Name);
                    Component added = child.AddComponent(ct);
                    if (ct.Assembly == Serialization.EngineAssembly) added.StandInSetup();
                    else Setup(added, depth + 1, new List<Type>(stack) { ct });
                }
            }
        }

        /// <summary>
        /// The layout a game behaviour expects of the prefab it sits on, by class name: the game's DialogAnim slides the
        /// object's first child, which the dialog prefabs name RootAnim.
        /// </summary>
        private static readonly Dictionary<string, string> s_FirstChildOf = new Dictionary<string, string> { { "DialogAnim", "RootAnim" } };

        private static void FirstChild(GameObject go, Type added) {
            if (!s_FirstChildOf.TryGetValue(added.Name, out string name)) return;
            if (go.transform.m_Children.Count > 0 && go.transform.m_Children[0].name == name) return;
            GameObject child = Child(go, name);
            go.transform.m_Children.Remove(child.transform);
            go.transform.m_Children.Insert(0, child.transform);
        }

        private static readonly Dictionary<Type, List<(string, Type)>> s_Asked = new Dictionary<Type, List<(string, Type)>>();

        private static List<(string, Type)> AskedComponents(Type type) {
            if (s_Asked.TryGetValue(type, out var cached)) return cached;
            var result = new List<(string, Type)>();
            for (Type t = type; t != null && t.Assembly != Serialization.EngineAssembly; t = t.BaseType) {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    byte[] il;
                    try { il = m.GetMethodBody()?.GetILAsByteArray(); } catch (Exception) { il = null; }
                    if (il == null) continue;
                    for (int i = 1; i + 4 < il.Length; i++) {
                        if (il[i] != 0x28 && il[i] != 0x6F) continue;
                        MethodBase callee = Resolve(m.Module, BitConverter.ToInt32(il, i + 1), t);
                        if (!(callee is MethodInfo mi) || !mi.IsGenericMethod || mi.DeclaringType == null) continue;
                        if (mi.DeclaringType != typeof(Component) && mi.DeclaringType != typeof(GameObject)) continue;
                        string kind = mi.Name == "GetComponent" ? "self"
                            : (mi.Name == "GetComponentInChildren" || mi.Name == "GetComponentsInChildren") ? "children" : null;
                        if (kind == null) continue;
                        bool onThis = il[i - 1] == 0x02;
                        if (!onThis && i >= 6 && il[i - 6] == 0x02 && (il[i - 5] == 0x28 || il[i - 5] == 0x6F)) {
                            MethodBase getter = Resolve(m.Module, BitConverter.ToInt32(il, i - 4), t);
                            onThis = getter != null && getter.DeclaringType == typeof(Component) && (getter.Name == "get_gameObject" || getter.Name == "get_transform");
                        }
                        if (!onThis) continue;
                        Type asked = mi.GetGenericArguments()[0];
                        if (asked.IsGenericParameter || asked.IsInterface) continue;
                        if (!result.Contains((kind, asked))) result.Add((kind, asked));
                    }
                }
            }
            s_Asked[type] = result;
            return result;
        }

        private static MethodBase Resolve(Module module, int token, Type context) {
            if ((token >> 24) != 0x0A && (token >> 24) != 0x2B && (token >> 24) != 0x06) return null;
            try {
                return module.ResolveMethod(token, context.IsGenericType ? context.GetGenericArguments() : null, null);
            } catch (Exception) {
                return null;
            }
        }

        private static void FillFields(object target, GameObject host, int depth, List<Type> stack, int nest) {
            foreach (FieldInfo f in Serialization.SerializedFields(target.GetType())) {
                if (f.DeclaringType.Assembly == Serialization.EngineAssembly) continue;
                Type t = f.FieldType;
                object v = f.GetValue(target);
                if (typeof(Object).IsAssignableFrom(t)) {
                    if (!Object.IsNull((Object)v)) continue;
                    Object made = Make(t, f.Name, host, depth, stack);
                    if (made != null) f.SetValue(target, made);
                } else if (ElementType(t) != null && (v == null || ((System.Collections.IList)v).Count == 0)) {
                    // A list of slots the designer filled: ListLength blank ones, named field[i].
                    Type e = ElementType(t);
                    System.Collections.IList items = t.IsArray ? Array.CreateInstance(e, ListLength) : (System.Collections.IList)Activator.CreateInstance(t);
                    for (int i = 0; i < ListLength; i++) {
                        Object made = Make(e, f.Name + "[" + i + "]", host, depth, stack);
                        if (t.IsArray) items[i] = made; else items.Add(made);
                    }
                    f.SetValue(target, items);
                } else if (v != null && nest < 3 && !t.IsValueType && !t.IsArray && t != typeof(string)
                    && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && t.Assembly != Serialization.EngineAssembly) {
                    FillFields(v, host, depth, stack, nest + 1);
                }
            }
        }

        /// <summary>How many blank slots an array or list field of Unity objects gets.</summary>
        public static int ListLength = 6;

        private static Type ElementType(Type t) {
            Type e = t.IsArray ? t.GetElementType() : (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null);
            return e != null && typeof(Object).IsAssignableFrom(e) ? e : null;
        }

        /// <summary>
        /// The designer's inspector values that the code needs (ids, list lengths), kept as data beside the asset: when
        /// a prefab is built for path P and the file Resources/P.values.json exists (for a language path the file at that
        /// path, e.g. EN/UI/HomeUI_EN.values.json), its JSON object is applied to the prefab's component after the blank
        /// build. Each property names a serialized field: a plain value (number, string, bool, enum, a [Serializable]
        /// class, a list of plain values) is set as JsonUtility reads it
        /// (an array of a [Serializable] class gets the Unity objects of each of its slots made as the blank build makes them); a field holding a component takes an object whose
        /// properties go into that component the same way (one the blank build left empty, below its depth, is made); a list/array of components takes an array of objects, one a
        /// slot in order, the list first growing to the array's length with blank slots made as the builder makes them.
        /// "$components": ["Class", ...] in an object adds those components (engine or game classes) to that object's
        /// GameObject where it has none, for code that finds them by GetComponent through another object.
        /// A field holding a component takes a string for the designer's reference to another object of the prefab: "$root"
        /// (the prefab's root) or a field of the root component; the field gets that object's component of its type, and
        /// the blank one built for it is dropped.
        /// "$parent": "Name" (or {"name": "Name", "$components": [...]}) in a component's object puts a blank GameObject of
        /// that name between the component's object and its parent, for code that reaches `x.transform.parent` (a panel
        /// that holds a label) and would otherwise get the screen itself.
        /// "$children": [{"name": "Name", "$components": [...]}, ...] adds child objects to the object in that order, for
        /// code that reaches them by `transform.GetChild(i)`. A list of components given as an array takes the array's
        /// length: slots past it are dropped (a row prefab's cells, as many as the code fills). A GameObject field, or a
        /// list/array of GameObjects, takes objects with these "$" keys the same way. "$component": {"Class": {...}} applies
        /// values to the object's component of that class (added when missing), one that no field holds (an Animator that
        /// the code finds by GetComponent). On the prefab's root object that component is a part beside the root (a
        /// building's own panel): the "$calls", "argField", "target" and "$group" inside it name that component's fields.
        /// </summary>
        internal const string ValuesExtension = ".values.json";

        /// <summary>
        /// The root class of a prefab that its name does not give (UI/FarmUI, or UI/HouseUpgradeUI whose root is a
        /// BuildingUpradeUI with a HouseUpgradeUI beside it): "$class": "BuildingUpradeUI" in its values file.
        /// </summary>
        internal static Type ClassOf(string file) {
            if (file == null) return null;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file, Encoding.UTF8), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true })) {
                return doc.RootElement.TryGetProperty("$class", out JsonElement c) ? Resources.FindType(c.GetString(), typeof(MonoBehaviour)) : null;
            }
        }

        internal static void ApplyValues(GameObject prefab, Type mb, string file) {
            if (file == null || mb == null) return;
            Component c = prefab.GetComponent(mb);
            s_ValuesRoot = c;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file, Encoding.UTF8), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true })) {
                ApplyValues(c, c.gameObject, doc.RootElement, 0, new List<Type> { mb });
            }
        }

        private static void ApplyValues(object target, GameObject host, JsonElement obj, int depth, List<Type> stack) {
            foreach (JsonProperty p in obj.EnumerateObject()) {
                if (p.Name == "$class") continue;
                if (p.Name == "$calls") {
                    AddCalls(target, p.Value);
                    continue;
                }
                if (p.Name == "$active") {
                    // The object's own active state in the prefab (a tab the screen shows when it needs it).
                    host.SetActive(p.Value.GetBoolean());
                    continue;
                }
                if (p.Name == "$components") {
                    AddComponents(host, p.Value, depth, stack);
                    continue;
                }
                if (p.Name == "$under") {
                    // "$under": "field" moves this object under the object of that field of the prefab's root (a sample
                    // cell inside the panel that the code shows and hides).
                    Object under = RootField(p.Value.GetString());
                    Transform into = under is GameObject ug ? ug.transform : ((Component)under).transform, t0 = host.transform;
                    if (t0.m_Parent != null) t0.m_Parent.m_Children.Remove(t0);
                    t0.m_Parent = into;
                    into.m_Children.Add(t0);
                    continue;
                }
                if (p.Name == "$component") {
                    foreach (JsonProperty cp in p.Value.EnumerateObject()) {
                        AddComponents(host, JsonDocument.Parse("[\"" + cp.Name + "\"]").RootElement, depth, stack);
                        Component on = host.GetComponent(Resources.FindType(cp.Name, typeof(Component)));
                        Component root = s_ValuesRoot;
                        if (host == root.gameObject) s_ValuesRoot = on;
                        ApplyValues(on, host, cp.Value, depth + 1, stack);
                        s_ValuesRoot = root;
                    }
                    continue;
                }
                if (p.Name == "$group") {
                    ((UI.Toggle)target).group = ToggleGroupNamed(p.Value.GetString());
                    continue;
                }
                if (p.Name == "$children") {
                    foreach (JsonElement n in p.Value.EnumerateArray()) {
                        GameObject child = Child(host, n.GetProperty("name").GetString());
                        if (n.TryGetProperty("$components", out JsonElement cs)) AddComponents(child, cs, depth, stack);
                    }
                    continue;
                }
                if (p.Name == "$parent") {
                    bool named = p.Value.ValueKind == JsonValueKind.String;
                    Transform t0 = host.transform, old = t0.m_Parent;
                    GameObject between = new GameObject(named ? p.Value.GetString() : p.Value.GetProperty("name").GetString(), typeof(RectTransform));
                    between.transform.m_Parent = old;
                    if (old != null) old.m_Children[old.m_Children.IndexOf(t0)] = between.transform;
                    t0.m_Parent = between.transform;
                    between.transform.m_Children.Add(t0);
                    if (!named && p.Value.TryGetProperty("$components", out JsonElement cs)) AddComponents(between, cs, depth, stack);
                    continue;
                }
                FieldInfo f = target == null ? null : Serialization.SerializedFields(target.GetType()).FirstOrDefault(x => x.Name == p.Name);
                if (f == null) {
                    Debug.LogWarning("Prefab values: " + (target ?? host).GetType().Name + " has no serialized field " + p.Name);
                    continue;
                }
                Type t = f.FieldType;
                object v = f.GetValue(target);
                Type e = ElementType(t);
                if (typeof(Component).IsAssignableFrom(t) && p.Value.ValueKind == JsonValueKind.String) {
                    Object to = p.Value.GetString() == "$root" ? s_ValuesRoot : RootField(p.Value.GetString());
                    Component referenced = (to is GameObject tg ? tg : ((Component)to).gameObject).GetComponent(t);
                    if (v is Component blank && blank != referenced && blank.transform.m_Parent != null) {
                        blank.transform.m_Parent.m_Children.Remove(blank.transform);
                        blank.transform.m_Parent = null;
                        blank.gameObject.m_IsPrefabAsset = true;
                    }
                    f.SetValue(target, referenced);
                } else if (v == null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && p.Value.ValueKind == JsonValueKind.Object) {
                    // A behaviour below the depth that the blank build fills: the designer's object is made here.
                    Component made = Child(host, f.Name).AddComponent(t);
                    Setup(made, depth + 1, new List<Type>(stack) { t });
                    f.SetValue(target, made);
                    ApplyValues(made, made.gameObject, p.Value, depth + 1, stack);
                } else if (v is Component comp && p.Value.ValueKind == JsonValueKind.Object) {
                    ApplyValues(comp, comp.gameObject, p.Value, depth + 1, stack);
                } else if (v is GameObject go && p.Value.ValueKind == JsonValueKind.Object) {
                    ApplyValues(null, go, p.Value, depth + 1, stack);
                } else if (e != null && (typeof(Component).IsAssignableFrom(e) || e == typeof(GameObject)) && p.Value.ValueKind == JsonValueKind.Array) {
                    List<JsonElement> slots = p.Value.EnumerateArray().ToList();
                    var items = new List<Object>(((System.Collections.IList)v ?? new Object[0]).Cast<Object>());
                    while (items.Count < slots.Count) items.Add(Make(e, f.Name + "[" + items.Count + "]", host, depth, stack));
                    for (int i = items.Count - 1; i >= slots.Count; i--) {
                        if (items[i] is Component dropped && dropped.transform.m_Parent != null) {
                            dropped.transform.m_Parent.m_Children.Remove(dropped.transform);
                            dropped.transform.m_Parent = null;
                            dropped.gameObject.m_IsPrefabAsset = true;
                        }
                        items.RemoveAt(i);
                    }
                    System.Collections.IList result = t.IsArray ? Array.CreateInstance(e, items.Count) : (System.Collections.IList)Activator.CreateInstance(t);
                    for (int i = 0; i < items.Count; i++) {
                        if (t.IsArray) result[i] = items[i]; else result.Add(items[i]);
                    }
                    f.SetValue(target, result);
                    for (int i = 0; i < slots.Count; i++) {
                        if (items[i] is Component slot && slots[i].ValueKind == JsonValueKind.Object) ApplyValues(slot, slot.gameObject, slots[i], depth + 1, stack);
                        if (items[i] is GameObject slotObject && slots[i].ValueKind == JsonValueKind.Object) ApplyValues(null, slotObject, slots[i], depth + 1, stack);
                    }
                } else {
                    f.SetValue(target, Serialization.FromJson(p.Value, t, v));
                    // Slots of a [Serializable] class that the designer filled get their objects built as the builder does.
                    if (t.IsArray && !t.GetElementType().IsPrimitive && t.GetElementType() != typeof(string) && f.GetValue(target) is Array slots) {
                        foreach (object slot in slots) if (slot != null && !slot.GetType().IsValueType) FillFields(slot, host, depth, stack, 1);
                    }
                }
            }
        }

        private static void AddComponents(GameObject host, JsonElement names, int depth, List<Type> stack) {
            foreach (JsonElement n in names.EnumerateArray()) {
                Type ct = Resources.FindType(n.GetString(), typeof(Component));
                if (ct == null || host.GetComponent(ct) != null) continue;
                Component added = host.AddComponent(ct);
                if (ct.Assembly == Serialization.EngineAssembly) added.StandInSetup();
                else Setup(added, depth + 1, new List<Type>(stack) { ct });
            }
        }

        /// <summary>
        /// "$group": "Name" in a toggle's object puts the toggle in the ToggleGroup of that name (a blank child of that name
        /// of the prefab's root carries it), as a screen's tab toggles are grouped so that one switched on turns the others off.
        /// </summary>
        private static UI.ToggleGroup ToggleGroupNamed(string name) {
            Transform root = s_ValuesRoot.transform;
            foreach (Transform child in root) {
                if (child.name == name && child.GetComponent<UI.ToggleGroup>() != null) return child.GetComponent<UI.ToggleGroup>();
            }
            return Child(s_ValuesRoot.gameObject, name).AddComponent<UI.ToggleGroup>();
        }

        /// <summary>The prefab's own component whose values file is being applied: the default target of "$calls".</summary>
        private static Component s_ValuesRoot;

        /// <summary>
        /// "$calls": {"onValueChanged": [{"method": "OnTabChanged", "argField": "toggleMain"}], ...} in a component's object
        /// wires that component's UnityEvent fields (onClick, onValueChanged; the m_ field name also works) in the editor's
        /// way: each call goes to a method of the prefab's own component ("target": "field" or "field[i]" names another
        /// component of it), with the event's own argument, or the fixed one: "argField" a field of the prefab's component,
        /// "arg" a number, string or bool.
        /// </summary>
        private static void AddCalls(object target, JsonElement events) {
            foreach (JsonProperty ev in events.EnumerateObject()) {
                string mName = "m_" + char.ToUpperInvariant(ev.Name[0]) + ev.Name.Substring(1);
                FieldInfo f = Serialization.SerializedFields(target.GetType()).First(x => x.Name == ev.Name || x.Name == mName);
                var unityEvent = (Events.UnityEventBase)f.GetValue(target);
                foreach (JsonElement c in ev.Value.EnumerateArray()) {
                    var call = new Events.PersistentCall { m_MethodName = c.GetProperty("method").GetString() };
                    call.m_Target = c.TryGetProperty("target", out JsonElement t) ? RootField(t.GetString()) : s_ValuesRoot;
                    if (c.TryGetProperty("argField", out JsonElement af)) {
                        call.m_Mode = 1;
                        call.m_ObjectArgument = RootField(af.GetString());
                    } else if (c.TryGetProperty("arg", out JsonElement a)) {
                        if (a.ValueKind == JsonValueKind.Number) { call.m_Mode = 2; call.m_IntArgument = a.GetInt32(); }
                        else if (a.ValueKind == JsonValueKind.String) { call.m_Mode = 3; call.m_StringArgument = a.GetString(); }
                        else { call.m_Mode = 4; call.m_BoolArgument = a.GetBoolean(); }
                    }
                    unityEvent.m_PersistentCalls.Add(call);
                }
            }
        }

        /// <summary>
        /// A field of the prefab's own component by name, "name[i]" for a slot of a list or array, "a.b" for a field of
        /// the component in field a.
        /// </summary>
        private static Object RootField(string name) {
            object v = s_ValuesRoot;
            foreach (string part in name.Split('.')) {
                int bracket = part.IndexOf('[');
                string field = bracket < 0 ? part : part.Substring(0, bracket);
                v = Serialization.SerializedFields(v.GetType()).First(x => x.Name == field).GetValue(v);
                if (bracket >= 0) v = ((System.Collections.IList)v)[int.Parse(part.Substring(bracket + 1).TrimEnd(']'), CultureInfo.InvariantCulture)];
            }
            return (Object)v;
        }

        /// <summary>A prefab under a UI folder is a screen: its root is a canvas.</summary>
        internal static void MakeScreen(GameObject prefab, string path) {
            string[] folders = path.Replace('\\', '/').Split('/');
            if (!folders.Take(folders.Length - 1).Contains("UI")) return;
            if (prefab.GetComponent<Canvas>() == null) prefab.AddComponent<Canvas>();
            if (prefab.GetComponent<UI.GraphicRaycaster>() == null) prefab.AddComponent<UI.GraphicRaycaster>();
        }

        private static Type Concrete(Type t) {
            if (!t.IsAbstract) return t;
            if (typeof(TMPro.TMP_Text).IsAssignableFrom(t)) return typeof(TMPro.TextMeshProUGUI);
            if (t == typeof(UI.Graphic) || t == typeof(UI.MaskableGraphic)) return typeof(UI.Image);
            if (t == typeof(UI.Selectable)) return typeof(UI.Button);
            if (t == typeof(Texture)) return typeof(Texture2D);
            return null;
        }

        private static Object Make(Type fieldType, string fieldName, GameObject host, int depth, List<Type> stack) {
            Type t = Concrete(fieldType);
            if (t == null) return null;
            bool isPrefabRef = fieldName.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
            if (t == typeof(GameObject)) {
                if (isPrefabRef) return Build(null, fieldName);
                return Child(host, fieldName);
            }
            if (typeof(Transform).IsAssignableFrom(t)) {
                return isPrefabRef ? Build(null, fieldName).transform : Child(host, fieldName).transform;
            }
            if (typeof(Component).IsAssignableFrom(t)) {
                if (isPrefabRef) {
                    if (stack.Contains(t) || depth >= MaxDepth) return null;
                    GameObject p = GameObject.CreatePrefabAsset(fieldName);
                    Component pc = p.AddComponent(t);
                    Setup(pc, depth + 1, new List<Type>(stack) { t });
                    return pc;
                }
                bool engineType = t.Assembly == Serialization.EngineAssembly;
                // A field of an enclosing behaviour's type is the designer's back-reference to that behaviour.
                if (!engineType && stack.Contains(t)) return Enclosing(host, t);
                if (!engineType && depth >= MaxDepth) return null;
                GameObject child = Child(host, fieldName);
                Component c = child.AddComponent(t);
                if (engineType) c.StandInSetup();
                else Setup(c, depth + 1, new List<Type>(stack) { t });
                return c;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(t)) {
                ScriptableObject so = ScriptableObject.CreateInstance(t);
                so.name = fieldName;
                return so;
            }
            return Placeholder(t, fieldName);
        }

        private static Component Enclosing(GameObject host, Type t) {
            for (Transform p = host.transform; p != null; p = p.m_Parent) {
                Component c = p.gameObject.GetComponent(t);
                if (c != null) return c;
            }
            return null;
        }

        private static GameObject Child(GameObject host, string name) {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.m_Parent = host.transform;
            host.transform.m_Children.Add(go.transform);
            return go;
        }

        /// <summary>A blank asset (sprite, texture, material, audio clip, ...) of type t, named name.</summary>
        internal static Object Placeholder(Type t, string name) {
            t = Concrete(t);
            if (t == null || typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject)) return null;
            Object o;
            try {
                o = (Object)Serialization.NewInstance(t);
            } catch (MissingMethodException) {
                return null;
            }
            o.name = name;
            return o;
        }
    }

    public class TextAsset : Object {
        private readonly byte[] m_Bytes;

        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public byte[] bytes { get { return (byte[])m_Bytes.Clone(); } }

        public string text {
            get {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }

        public override string ToString() { return text; }
    }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
    public enum RenderTextureFormat { ARGB32 = 0 }

    public class Texture : Object {
        [SerializeField] private int m_Width = 2;
        [SerializeField] private int m_Height = 2;

        protected Texture() { }

        internal int width { get { return m_Width; } set { m_Width = value; } }
        internal int height { get { return m_Height; } set { m_Height = value; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
    }

    /// <summary>A blank texture (placeholder for image assets).</summary>
    internal sealed class Texture2D : Texture {
        internal Texture2D() { }
    }

    public class RenderTexture : Texture {
        private bool m_Created;

        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { }

        public bool useMipMap { get; set; }
        public bool autoGenerateMips { get; set; } = true;

        public bool Create() { m_Created = true; return true; }
        public bool IsCreated() { return m_Created; }
    }

    public sealed class Sprite : Object {
        [SerializeField] private Rect m_Rect = new Rect(0, 0, 2, 2);

        internal Sprite() { }

        internal Rect rect { get { return m_Rect; } }
    }

    public class Shader : Object {
        private Shader() { }
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object {
        private readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
        private readonly Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();

        internal Material() { }
        public Material(Shader shader) { name = shader != null ? shader.name : string.Empty; }

        public Texture mainTexture { get { return m_Textures.TryGetValue("_MainTex", out Texture t) ? t : null; } set { m_Textures["_MainTex"] = value; } }
        public Color color { get; set; } = Color.white;

        public void SetTexture(string name, Texture value) { m_Textures[name] = value; }
        public void SetTextureOffset(string name, Vector2 value) { m_Offsets[name] = value; }
        public void SetTextureScale(string name, Vector2 value) { m_Scales[name] = value; }
    }

    public sealed class Mesh : Object {
        internal Vector3[] vertices { get; set; } = new Vector3[0];
        internal int[] triangles { get; set; } = new int[0];
        internal Vector2[] uv { get; set; } = new Vector2[0];
    }

    public sealed class AudioClip : Object {
        [SerializeField] private float m_Length = 1f;
        internal AudioClip() { }
        public float length { get { return m_Length; } }
    }

    public class RuntimeAnimatorController : Object { }
}
