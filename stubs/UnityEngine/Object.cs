// Stand-in for the Unity engine: Object, GameObject, Component, Transform, RectTransform, ScriptableObject and the attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        [NonSerialized] internal bool m_Destroyed;
        [NonSerialized] internal bool m_DestroyQueued;
        [NonSerialized] private static int s_NextId = 1;
        [NonSerialized] private readonly int m_InstanceId = s_NextId++;
        [NonSerialized] private string m_Name = string.Empty;

        public virtual string name {
            get { return m_Name; }
            set { m_Name = value ?? string.Empty; }
        }

        internal int GetInstanceID() { return m_InstanceId; }

        internal static bool IsNull(Object o) {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static bool operator ==(Object a, Object b) {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other) {
            if (other is Object o) return this == o;
            return other == null && m_Destroyed;
        }

        public override int GetHashCode() { return m_InstanceId; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // ---- Instantiate ----
        public static Object Instantiate(Object original) { return Cloner.Clone(original, null); }
        public static Object Instantiate(Object original, Transform parent) { return Cloner.Clone(original, parent); }
        /// <summary>
        /// The instantiateInWorldSpace flag is ignored, so the clone is made exactly as by the
        /// two-argument overload. In Unity the flag decides whether the clone keeps its world
        /// position or its local position under the new parent.
        /// </summary>
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Clone(original, parent); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent); }
        /// <summary>
        /// As with the overload above, worldPositionStays is dropped here. Unity uses it to choose
        /// between keeping world placement and local placement under the parent.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Cloner.Clone(original, parent); }

        // ---- Destroy ----
        /// <summary>Destroys the object at the end of the current frame, as Unity does.</summary>
        public static void Destroy(Object obj) {
            if (IsNull(obj)) return;
            Engine.QueueDestroy(obj);
        }
        /// <summary>
        /// The delay t is ignored, so the object is queued for destruction at the end of the
        /// current frame. Unity waits t seconds before destroying it.
        /// </summary>
        public static void Destroy(Object obj, float t) { Destroy(obj); }
        public static void DestroyImmediate(Object obj) {
            if (IsNull(obj)) return;
            Engine.DestroyNow(obj);
        }
        /// <summary>
        /// The flag is ignored, and the object is destroyed just as with the one-argument call.
        /// Unity refuses to destroy an asset unless allowDestroyingAssets is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }

        public static void DontDestroyOnLoad(Object target) {
            GameObject go = (target as GameObject) ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        // ---- Find ----
        /// <summary>Live components (on active GameObjects) or GameObjects of the given type.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }
        public static Object[] FindObjectsOfType(Type type) {
            var result = new List<Object>();
            foreach (GameObject go in Engine.AllGameObjects) {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) result.Add(go);
                foreach (Component c in go.m_Components)
                    if (!IsNull(c) && type.IsInstanceOfType(c)) result.Add(c);
            }
            return result.ToArray();
        }
    }

    public sealed class GameObject : Object {
        [NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal bool m_IsPrefabAsset;
        [NonSerialized] internal bool m_DontDestroyOnLoad;
        [NonSerialized] internal Transform m_Transform;
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components) {
            this.name = name;
            bool rect = components.Any(t => typeof(RectTransform).IsAssignableFrom(t));
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Engine.Register(this);
            foreach (Type t in components) {
                if (typeof(Transform).IsAssignableFrom(t)) continue;
                AddComponent(t);
            }
        }

        internal static GameObject CreatePrefabAsset(string name) {
            var go = new GameObject(name, typeof(RectTransform));
            go.m_IsPrefabAsset = true;
            return go;
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy {
            get {
                if (m_Destroyed) return false;
                GameObject go = this;
                while (go != null) {
                    if (!go.m_ActiveSelf || go.m_IsPrefabAsset) return false;
                    Transform p = go.m_Transform.m_Parent;
                    go = p?.m_GameObject;
                }
                return true;
            }
        }

        /// <summary>Unity's isStatic etc. are not used; scene membership is by root.</summary>
        internal bool IsInScene { get { return !m_IsPrefabAsset && !m_Destroyed; } }

        public void SetActive(bool value) {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Engine.HierarchyChanged(this);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType) {
            if (typeof(Transform).IsAssignableFrom(componentType)) {
                if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform)) {
                    ReplaceTransform(new RectTransform());
                }
                return m_Transform;
            }
            if (NeedsRectTransform(componentType) && !(m_Transform is RectTransform)) {
                ReplaceTransform(new RectTransform());
            }
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true)) {
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 }) {
                    if (req == null || req.IsAbstract || typeof(Transform).IsAssignableFrom(req) || GetComponent(req) != null) continue;
                    AddComponent(req);
                }
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy) Engine.Wake(mb);
            return c;
        }

        internal static bool NeedsRectTransform(Type t) {
            if (typeof(UnityEngine.EventSystems.UIBehaviour).IsAssignableFrom(t)) return true;
            if (typeof(Canvas).IsAssignableFrom(t) || typeof(CanvasRenderer).IsAssignableFrom(t)) return true;
            foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), true)) {
                if (rc.m_Type0 == typeof(RectTransform) || rc.m_Type1 == typeof(RectTransform) || rc.m_Type2 == typeof(RectTransform)) return true;
            }
            return false;
        }

        internal void ReplaceTransform(Transform nt) {
            Transform old = m_Transform;
            nt.m_GameObject = this;
            nt.m_Parent = old.m_Parent;
            nt.m_Children.AddRange(old.m_Children);
            foreach (Transform ch in nt.m_Children) ch.m_Parent = nt;
            nt.localPosition = old.localPosition;
            nt.localScale = old.localScale;
            if (old.m_Parent != null) {
                int i = old.m_Parent.m_Children.IndexOf(old);
                old.m_Parent.m_Children[i] = nt;
            }
            old.m_Children.Clear();
            old.m_Parent = null;
            old.m_Destroyed = true;
            m_Components[0] = nt;
            m_Transform = nt;
        }

        public T GetComponent<T>() {
            foreach (Component c in m_Components)
                if (c is T t && !IsNull(c)) return t;
            return default(T);
        }

        public Component GetComponent(Type type) {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c) && !IsNull(c)) return c;
            return null;
        }

        public Component GetComponent(string type) {
            foreach (Component c in m_Components)
                if (c.GetType().Name == type && !IsNull(c)) return c;
            return null;
        }

        public T[] GetComponents<T>() {
            return m_Components.Where(c => !IsNull(c)).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive) {
            foreach (GameObject go in Walk(includeInactive)) {
                T t = go.GetComponent<T>();
                if (t != null) return t;
            }
            return default(T);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false) {
            foreach (GameObject go in Walk(includeInactive)) {
                Component c = go.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) {
            var list = new List<T>();
            foreach (GameObject go in Walk(includeInactive)) list.AddRange(go.GetComponents<T>());
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) {
            result.Clear();
            result.AddRange(GetComponentsInChildren<T>(includeInactive));
        }

        /// <summary>This object and its descendants, depth first; inactive ones (and their subtrees) skipped unless includeInactive.</summary>
        internal IEnumerable<GameObject> Walk(bool includeInactive) {
            if (m_Destroyed) yield break;
            if (!includeInactive && !activeInHierarchy) yield break;
            var stack = new Stack<GameObject>();
            stack.Push(this);
            while (stack.Count > 0) {
                GameObject go = stack.Pop();
                yield return go;
                var ch = go.m_Transform.m_Children;
                for (int i = ch.Count - 1; i >= 0; i--) {
                    GameObject c = ch[i].m_GameObject;
                    if (c.m_Destroyed) continue;
                    if (!includeInactive && !c.m_ActiveSelf) continue;
                    stack.Push(c);
                }
            }
        }

        public static GameObject Find(string name) {
            // Only whole names are compared, so a name containing '/' never matches. Unity's
            // GameObject.Find treats such a name as a path through the hierarchy.
            foreach (GameObject go in Engine.AllGameObjects)
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object {
        [NonSerialized] internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject?.m_Transform; } }

        public override string name {
            get { return m_GameObject != null ? m_GameObject.name : base.name; }
            set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; }
        }

        /// <summary>What a component made by the stand-in's prefab builder gets beside it (e.g. a Button's Image).</summary>
        internal virtual void StandInSetup() { }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type, bool includeInactive = false) { return m_GameObject.GetComponentInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { m_GameObject.GetComponentsInChildren(includeInactive, result); }
    }

    public class Transform : Component, IEnumerable {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal readonly List<Transform> m_Children = new List<Transform>();
        [SerializeField] private Vector3 m_LocalPosition = Vector3.zero;
        [SerializeField] private Vector3 m_LocalScale = Vector3.one;

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        internal Vector3 lossyScale {
            get {
                Vector3 s = m_LocalScale;
                for (Transform p = m_Parent; p != null; p = p.m_Parent) s = Vector3.Scale(s, p.m_LocalScale);
                return s;
            }
        }

        /// <summary>World position: parents' positions and scales applied (rotation is ignored by the stand-in).</summary>
        public Vector3 position {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Vector3 TransformPoint(Vector3 p) {
            Vector3 local = Vector3.Scale(p, m_LocalScale) + m_LocalPosition;
            return m_Parent == null ? local : m_Parent.TransformPoint(local);
        }

        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

        public Vector3 InverseTransformPoint(Vector3 p) {
            Vector3 inParent = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
            Vector3 d = inParent - m_LocalPosition;
            return new Vector3(Div(d.x, m_LocalScale.x), Div(d.y, m_LocalScale.y), Div(d.z, m_LocalScale.z));
        }

        private static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public Transform parent {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        internal Transform root {
            get {
                Transform t = this;
                while (t.m_Parent != null) t = t.m_Parent;
                return t;
            }
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays) {
            if (ReferenceEquals(p, m_Parent)) return;
            Vector3 world = position;
            Vector3 wscale = lossyScale;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = ReferenceEquals(p, null) || p.m_Destroyed ? null : p;
            if (m_Parent != null) m_Parent.m_Children.Add(this);
            if (worldPositionStays) {
                position = world;
                Vector3 ps = m_Parent == null ? Vector3.one : m_Parent.lossyScale;
                m_LocalScale = new Vector3(Div(wscale.x, ps.x), Div(wscale.y, ps.y), Div(wscale.z, ps.z));
            }
            Engine.HierarchyChanged(m_GameObject);
        }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index) {
            if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
            return m_Children[index];
        }

        /// <summary>
        /// A root transform always reports 0 here. Unity gives its index among the scene's root
        /// objects.
        /// </summary>
        public int GetSiblingIndex() { return m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this); }

        public void SetSiblingIndex(int index) {
            // A root transform is left where it is. Unity would reorder it among the scene's root
            // objects.
            if (m_Parent == null) return;
            var list = m_Parent.m_Children;
            list.Remove(this);
            if (index < 0) index = 0;
            if (index > list.Count) index = list.Count;
            list.Insert(index, this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public Transform Find(string n) {
            string[] parts = n.Split('/');
            Transform t = this;
            foreach (string part in parts) {
                Transform next = null;
                foreach (Transform ch in t.m_Children) if (ch.name == part) { next = ch; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return m_Children.ToList().GetEnumerator(); }
    }

    public sealed class RectTransform : Transform {
        public enum Axis { Horizontal = 0, Vertical = 1 }

        [SerializeField] private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_AnchoredPosition = Vector2.zero;
        [SerializeField] private Vector2 m_SizeDelta = new Vector2(100f, 100f);
        [SerializeField] private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

        public Vector2 anchoredPosition {
            // The anchored position here is just the x and y of localPosition. In Unity,
            // localPosition also includes the offset of the anchor reference point within the
            // parent's rect, so the two differ whenever that offset is not zero.
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>Parent size when stretched between anchors, else sizeDelta.</summary>
        private Vector2 ParentSize {
            get {
                var p = parent as RectTransform;
                return p == null ? new Vector2(Screen.width, Screen.height) : p.rect.size;
            }
        }

        public Rect rect {
            get {
                Vector2 size = m_SizeDelta;
                if (m_AnchorMin != m_AnchorMax) {
                    Vector2 ps = ParentSize;
                    size = new Vector2(size.x + ps.x * (m_AnchorMax.x - m_AnchorMin.x), size.y + ps.y * (m_AnchorMax.y - m_AnchorMin.y));
                }
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin {
            get { return anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
            set {
                Vector2 offset = value - offsetMin;
                m_SizeDelta -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - m_Pivot);
            }
        }

        public Vector2 offsetMax {
            get { return anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
            set {
                Vector2 offset = value - offsetMax;
                m_SizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, m_Pivot);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size) {
            int i = (int)axis;
            Vector2 sd = m_SizeDelta;
            float parentPart = 0f;
            if (m_AnchorMin != m_AnchorMax) {
                Vector2 ps = ParentSize;
                parentPart = i == 0 ? ps.x * (m_AnchorMax.x - m_AnchorMin.x) : ps.y * (m_AnchorMax.y - m_AnchorMin.y);
            }
            if (i == 0) sd.x = size - parentPart; else sd.y = size - parentPart;
            m_SizeDelta = sd;
        }

        /// <summary>Corners in world space: bottom-left, top-left, top-right, bottom-right.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray) {
            Rect r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0));
            fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0));
            fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0));
        }
    }

    public class ScriptableObject : Object {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type) {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = string.Empty;
            Serialization.FillDefaults(so, 0);
            Engine.Invoke(so, "Awake");
            Engine.Invoke(so, "OnEnable");
            return so;
        }
    }

    internal class UnityException : Exception {
        public UnityException(string message) : base(message) { }
    }

    // ---- attributes ----
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute {
        /// <summary>
        /// The header text is discarded. Unity keeps it in a public header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute {
        internal readonly Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
}
