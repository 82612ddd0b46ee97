// Stand-in for the Unity engine: the serializer rules (which fields Unity keeps), Instantiate's cloning, JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine {
    internal static class Serialization {
        private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal static readonly Assembly EngineAssembly = typeof(Object).Assembly;
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>The fields Unity would serialize on this type (base classes first).</summary>
        internal static FieldInfo[] SerializedFields(Type type) {
            if (s_Fields.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType) chain.Insert(0, t);
            var list = new List<FieldInfo>();
            foreach (Type t in chain) {
                foreach (FieldInfo f in t.GetFields(Fields)) {
                    if (f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    if (f.IsDefined(typeof(CompilerGeneratedAttribute))) continue;
                    bool engine = t.Assembly == EngineAssembly;
                    if (engine) { list.Add(f); continue; }
                    if (f.IsInitOnly) continue;
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    if (!IsSerializableType(f.FieldType)) continue;
                    list.Add(f);
                }
            }
            FieldInfo[] result = list.ToArray();
            s_Fields[type] = result;
            return result;
        }

        internal static bool IsSerializableType(Type t) {
            // Here decimal counts as serializable, and WriteJson writes it as a JSON number;
            // Unity's serializer does not keep decimal fields.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableElement(t.GetGenericArguments()[0]);
            if (t.IsInterface || t.IsAbstract || t.IsGenericTypeDefinition) return false;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Assembly == EngineAssembly && (t.IsValueType || IsMarkedSerializable(t))) return true;
            if (t.IsGenericType) return IsMarkedSerializable(t) && t.Assembly != typeof(object).Assembly;
            return IsMarkedSerializable(t) && t.Assembly != typeof(object).Assembly && !t.IsPointer;
        }

        private static bool IsMarkedSerializable(Type t) {
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        private static bool IsSerializableElement(Type t) {
            if (t.IsArray) return false;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return false;
            return IsSerializableType(t);
        }

        private static bool IsPlainSerializableClass(Type t) {
            return !t.IsValueType && !t.IsArray && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
                && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializableType(t);
        }

        internal static object NewInstance(Type t) {
            if (t.IsValueType) return Activator.CreateInstance(t);
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        /// <summary>As Unity's serializer leaves them: null strings become "", null arrays/lists empty, null [Serializable] classes new.</summary>
        internal static void FillDefaults(object target, int depth) {
            // Here nested [Serializable] class fields are filled only below depth 7, while Unity's
            // serializer allows nesting up to its depth limit of 10.
            if (target == null || depth > 7) return;
            foreach (FieldInfo f in SerializedFields(target.GetType())) {
                if (f.DeclaringType.Assembly == EngineAssembly) continue;
                Type t = f.FieldType;
                object v = f.GetValue(target);
                if (v != null) {
                    if (IsPlainSerializableClass(t)) FillDefaults(v, depth + 1);
                    continue;
                }
                if (t == typeof(string)) f.SetValue(target, string.Empty);
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (IsPlainSerializableClass(t) && depth < 7) {
                    object inst;
                    try {
                        inst = NewInstance(t);
                    } catch (TargetInvocationException e) {
                        // A constructor that needs the running game stays unbuilt here; the field keeps null.
                        Debug.LogWarning("Serializer: cannot create " + t.Name + " for " + f.Name + ": " + (e.InnerException ?? e).Message);
                        continue;
                    }
                    FillDefaults(inst, depth + 1);
                    f.SetValue(target, inst);
                }
            }
        }

        // ---- cloning (Object.Instantiate) ----
        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth) {
            foreach (FieldInfo f in SerializedFields(src.GetType())) {
                f.SetValue(dst, CloneValue(f.GetValue(src), map, depth));
            }
        }

        internal static object CloneValue(object v, Dictionary<Object, Object> map, int depth) {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (v is Array arr) {
                if (arr.Rank != 1) return arr.Clone();
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CloneValue(arr.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) list.Add(CloneValue(item, map, depth + 1));
                return list;
            }
            if (depth < 8 && (IsMarkedSerializable(t) || t.Assembly == EngineAssembly) && !typeof(Delegate).IsAssignableFrom(t)) {
                object copy = NewInstance(t);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            return v;
        }

        // ---- JSON (Resources .json assets and JsonUtility) ----
        internal static void FillFromJson(object target, JsonElement obj) {
            if (obj.ValueKind != JsonValueKind.Object) return;
            foreach (FieldInfo f in SerializedFields(target.GetType())) {
                if (!TryGetProperty(obj, f.Name, out JsonElement e)) continue;
                try {
                    f.SetValue(target, FromJson(e, f.FieldType, f.GetValue(target)));
                } catch (Exception ex) when (ex is FormatException || ex is InvalidOperationException || ex is ArgumentException || ex is OverflowException) {
                    Debug.LogWarning("JSON: cannot read field " + f.Name + " of " + target.GetType().Name + ": " + ex.Message);
                }
            }
        }

        private static bool TryGetProperty(JsonElement obj, string name, out JsonElement e) {
            // As a second pass, a key whose name differs only in case still fills the field here;
            // Unity's JsonUtility matches a JSON key to a field only by its exact name.
            if (obj.TryGetProperty(name, out e)) return true;
            foreach (JsonProperty p in obj.EnumerateObject()) {
                if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) { e = p.Value; return true; }
            }
            return false;
        }

        internal static object FromJson(JsonElement e, Type t, object existing) {
            if (e.ValueKind == JsonValueKind.Null) {
                return t.IsValueType ? Activator.CreateInstance(t) : (t == typeof(string) ? string.Empty : null);
            }
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t == typeof(bool)) {
                if (e.ValueKind == JsonValueKind.True) return true;
                if (e.ValueKind == JsonValueKind.False) return false;
                if (e.ValueKind == JsonValueKind.Number) return e.GetDouble() != 0;
                return bool.Parse(e.GetString());
            }
            if (t.IsEnum) {
                if (e.ValueKind == JsonValueKind.String) {
                    string s = e.GetString();
                    if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out long n)) return Enum.ToObject(t, n);
                    return Enum.Parse(t, s, true);
                }
                return Enum.ToObject(t, e.GetInt64());
            }
            if (t.IsPrimitive || t == typeof(decimal)) {
                if (e.ValueKind == JsonValueKind.String) return Convert.ChangeType(e.GetString(), t, CultureInfo.InvariantCulture);
                if (t == typeof(float) || t == typeof(double) || t == typeof(decimal)) return Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
                if (t == typeof(char)) return (char)e.GetInt32();
                if (t == typeof(ulong)) return e.GetUInt64();
                return Convert.ChangeType(e.GetInt64(), t, CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(t)) {
                // Here a JSON string in an Object field is taken as a Resources path and loaded;
                // Unity's JsonUtility does not load assets from a path.
                if (e.ValueKind == JsonValueKind.String) return Resources.Load(e.GetString(), t);
                return null;
            }
            if (t.IsArray) {
                Type et = t.GetElementType();
                if (e.ValueKind != JsonValueKind.Array) return Array.CreateInstance(et, 0);
                var items = e.EnumerateArray().Select(x => FromJson(x, et, null)).ToList();
                Array arr = Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
                Type et = t.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(t);
                if (e.ValueKind == JsonValueKind.Array)
                    foreach (JsonElement x in e.EnumerateArray()) list.Add(FromJson(x, et, null));
                return list;
            }
            if (e.ValueKind == JsonValueKind.Object) {
                object inst = existing ?? NewInstance(t);
                FillFromJson(inst, e);
                FillDefaults(inst, 1);
                return inst;
            }
            return existing;
        }

        internal static void WriteJson(Utf8JsonWriter w, object v, Type t, int depth) {
            if (t == typeof(string)) { w.WriteStringValue((string)v ?? string.Empty); return; }
            if (v == null && typeof(Object).IsAssignableFrom(t)) { w.WriteStartObject(); w.WriteNumber("instanceID", 0); w.WriteEndObject(); return; }
            if (v is Object uo && depth > 0) { w.WriteStartObject(); w.WriteNumber("instanceID", uo.GetInstanceID()); w.WriteEndObject(); return; }
            if (t.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture)); return; }
            switch (v) {
                case bool b: w.WriteBooleanValue(b); return;
                case float f: w.WriteNumberValue(f); return;
                case double d: w.WriteNumberValue(d); return;
                case decimal m: w.WriteNumberValue(m); return;
                case char c: w.WriteNumberValue(c); return;
                case ulong ul: w.WriteNumberValue(ul); return;
            }
            if (t.IsPrimitive) { w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture)); return; }
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))) {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                w.WriteStartArray();
                if (v != null) foreach (object item in (IEnumerable)v) WriteJson(w, item, et, depth + 1);
                w.WriteEndArray();
                return;
            }
            w.WriteStartObject();
            if (v == null && depth < 7 && IsSerializableType(t)) v = NewInstance(t);
            if (v != null && depth < 8) {
                foreach (FieldInfo f in SerializedFields(v.GetType())) {
                    w.WritePropertyName(f.Name);
                    WriteJson(w, f.GetValue(v), f.FieldType, depth + 1);
                }
            }
            w.WriteEndObject();
        }
    }

    internal static class Cloner {
        internal static Object Clone(Object original, Transform parent) {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = (original as GameObject) ?? (original as Component)?.gameObject;
            if (srcGo == null) {
                Object copy = (Object)Serialization.NewInstance(original.GetType());
                Serialization.CopyFields(original, copy, new Dictionary<Object, Object>(), 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject root = CloneTree(srcGo, map, pairs);
            root.name = srcGo.name + "(Clone)";
            foreach ((Component src, Component dst) in pairs) Serialization.CopyFields(src, dst, map, 0);
            if (!ReferenceEquals(parent, null) && !parent.m_Destroyed) {
                root.transform.m_Parent = parent;
                parent.m_Children.Add(root.transform);
            }
            Engine.HierarchyChanged(root);
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs) {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            pairs.Add((src.transform, go.transform));
            foreach (Component c in src.m_Components) {
                if (c is Transform || c.m_Destroyed) continue;
                var nc = (Component)Serialization.NewInstance(c.GetType());
                nc.m_GameObject = go;
                go.m_Components.Add(nc);
                map[c] = nc;
                pairs.Add((c, nc));
            }
            foreach (Transform ch in src.transform.m_Children) {
                if (ch.m_GameObject.m_Destroyed) continue;
                GameObject cg = CloneTree(ch.m_GameObject, map, pairs);
                cg.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(cg.transform);
            }
            return go;
        }
    }

    public static class JsonUtility {
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        internal static object FromJson(string json, Type type) {
            if (string.IsNullOrEmpty(json)) return null;
            using (JsonDocument doc = JsonDocument.Parse(json)) {
                // Here any type gets a new instance, MonoBehaviour and ScriptableObject included;
                // Unity's JsonUtility.FromJson throws an ArgumentException for those types, which
                // need FromJsonOverwrite.
                object inst = Serialization.NewInstance(type);
                Serialization.FillFromJson(inst, doc.RootElement);
                return inst;
            }
        }

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint) {
            if (obj == null) return string.Empty;
            using (var ms = new MemoryStream()) {
                using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping })) {
                    Serialization.WriteJson(w, obj, obj.GetType(), 0);
                }
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }
    }
}
