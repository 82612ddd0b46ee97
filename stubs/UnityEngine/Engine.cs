// Stand-in for the Unity engine: the player loop (messages, coroutines, destruction) that a host program drives.
//
// Host-facing API (all static, on UnityEngine.Engine unless noted):
//   Engine.RunFrame()              run one frame of Engine.FrameTime seconds (default 1/30 s)
//   Engine.RunFrame(float dt)      run one frame that advances Time.time by dt seconds
//   Engine.RunFrames(int n)        run n frames
//   Engine.Step(float seconds)     run as many frames as cover the given game time (at least one)
//   Engine.FrameTime               the frame length used by RunFrame()/Step (seconds)
//   Engine.FrameSleepMs            real milliseconds to sleep after each frame (default 0), so sockets/HTTP can answer
//   Engine.AllGameObjects          every live GameObject in the scene (prefab assets excluded)
//   Engine.RootGameObjects         the live scene roots (same as SceneManager.GetActiveScene().GetRootGameObjects())
//   Engine.Exceptions              exceptions thrown by game code (messages, coroutines); each is also logged
//   Engine.Reset()                 forget every object, coroutine, cached asset and the clock (for tests)
//   Engine.Quit()                  what the player does when it quits: destroys every scene object (OnDisable, OnDestroy)
//   Object.FindObjectsOfType<T>()  live components of type T on active GameObjects
//   Resources.Root                 the folder Resources.Load reads (default: the nearest src/Resources found upwards)
//   Resources.Load<T>(name) then Object.Instantiate(prefab)   a scene object of MonoBehaviour class T, its inspector
//                                  fields filled with blank children (what the host does for GameFlow and GameUI)
//   ExecuteEvents.Click(go)        a tap on go (Button.onClick, Toggle switch, EventTrigger PointerClick, ...)
//   PlayerPrefs.FilePath           optional file the prefs are loaded from / saved to (null: memory only)
//   Input.SendKeyUp(KeyCode k)     make Input.GetKeyUp(k) true during the next frame
//   Input.SetMouse(bool down, Vector3 position)  the mouse button 0 state and position the game reads
//   Application.QuitRequested / Application.OpenedUrls   what Application.Quit / OpenURL recorded
//   Screen.SetResolution(w, h, fullscreen)               the screen size the game reads (default 1280x720)
//   Debug.Log/LogWarning/LogError/LogFormat write lines to Console.Out.
//   Resources.Load rules (files, ScriptableObjects from JSON, prefabs from class names): see Resources.cs.
//
// One frame: Time advances; Start (or IEnumerator Start, run as a coroutine) for behaviours that have not started;
// Update on active and enabled behaviours; coroutines waiting on null / WaitForSeconds / AsyncOperation /
// CustomYieldInstruction (WWW) / Coroutine are advanced; objects passed to Destroy are destroyed (OnDisable,
// OnDestroy); coroutines waiting on WaitForEndOfFrame are advanced. Awake/OnEnable/OnDisable run at once when an
// object becomes active or inactive in the hierarchy (SetActive, SetParent, AddComponent, Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Engine {
        public static float FrameTime = 1f / 30f;
        public static int FrameSleepMs = 0;

        private static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<Object> s_DestroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
        private static bool s_InEndOfFrame;

        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static IEnumerable<GameObject> AllGameObjects {
            get { return s_GameObjects.Where(g => !g.m_Destroyed && !IsInPrefab(g)).ToList(); }
        }

        public static GameObject[] RootGameObjects {
            get { return s_GameObjects.Where(g => !g.m_Destroyed && !g.m_IsPrefabAsset && g.transform.m_Parent == null && !IsInPrefab(g)).ToArray(); }
        }

        internal static bool IsInPrefab(GameObject g) {
            for (Transform t = g.transform; t != null; t = t.m_Parent)
                if (t.m_GameObject.m_IsPrefabAsset) return true;
            return false;
        }

        public static void Reset() {
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_DestroyQueue.Clear();
            Exceptions.Clear();
            Resources.ClearCache();
            Time.Reset();
            Input.Clear();
            Application.Reset();
        }

        internal static void Register(GameObject go) { s_GameObjects.Add(go); }

        public static void Quit() {
            foreach (GameObject go in RootGameObjects) DestroyNow(go);
        }

        // ---- the frame ----
        public static void RunFrame() { RunFrame(FrameTime); }

        public static void RunFrames(int n) {
            for (int i = 0; i < n; i++) RunFrame(FrameTime);
        }

        public static void Step(float seconds) {
            float end = Time.time + seconds;
            do { RunFrame(FrameTime); } while (Time.time < end - 1e-5f);
        }

        public static void RunFrame(float dt) {
            Time.Advance(dt);
            Input.BeginFrame();

            // Start, for behaviours enabled since the last frame (Start may enable more).
            for (int pass = 0; pass < 10; pass++) {
                bool any = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray()) {
                    if (mb.m_Started || !mb.m_OnEnabled || mb.m_Destroyed) continue;
                    mb.m_Started = true;
                    any = true;
                    CallStart(mb);
                }
                if (!any) break;
            }

            foreach (MonoBehaviour mb in s_Behaviours.ToArray()) {
                if (!mb.m_Started || !mb.m_OnEnabled || mb.m_Destroyed) continue;
                Call(mb, "Update");
            }

            RunCoroutines(false);
            ProcessDestroyQueue();
            s_InEndOfFrame = true;
            RunCoroutines(true);
            s_InEndOfFrame = false;
            ProcessDestroyQueue();

            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_GameObjects.RemoveAll(g => g.m_Destroyed);
            Input.EndFrame();
            if (FrameSleepMs > 0) System.Threading.Thread.Sleep(FrameSleepMs);
        }

        private static void CallStart(MonoBehaviour mb) {
            MethodInfo m = FindMessage(mb.GetType(), "Start");
            if (m == null) return;
            try {
                object r = m.Invoke(mb, null);
                if (r is IEnumerator e) mb.StartCoroutine(e);
            } catch (TargetInvocationException e) {
                Report(e.InnerException ?? e);
            }
        }

        // ---- messages ----
        internal static MethodInfo FindMessage(Type type, string name) {
            var key = (type, name);
            if (s_Messages.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType) {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == 0 && !mi.IsGenericMethodDefinition);
                if (found != null) break;
            }
            s_Messages[key] = found;
            return found;
        }

        /// <summary>Calls a message method (Awake, Update, ...) if the object's class has one; exceptions are logged, as Unity does.</summary>
        internal static object Invoke(object target, string name) {
            MethodInfo m = FindMessage(target.GetType(), name);
            if (m == null) return null;
            try {
                return m.Invoke(target, null);
            } catch (TargetInvocationException e) {
                Report(e.InnerException ?? e);
                return null;
            }
        }

        private static void Call(MonoBehaviour mb, string name) { Invoke(mb, name); }

        internal static void Report(Exception e) {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        // ---- activation ----
        /// <summary>Runs Awake/OnEnable/OnDisable on the subtree of go as its activeInHierarchy now dictates.</summary>
        internal static void HierarchyChanged(GameObject go) {
            if (go == null) return;
            var behaviours = new List<MonoBehaviour>();
            foreach (GameObject g in go.Walk(true))
                foreach (Component c in g.m_Components)
                    if (c is MonoBehaviour mb) behaviours.Add(mb);
            foreach (MonoBehaviour mb in behaviours) Refresh(mb);
        }

        internal static void Wake(MonoBehaviour mb) { Refresh(mb); }

        internal static void EnabledChanged(Behaviour b) {
            if (b is MonoBehaviour mb) Refresh(mb);
        }

        private static void Refresh(MonoBehaviour mb) {
            if (mb.m_Destroyed || mb.m_GameObject == null) return;
            if (mb.m_GameObject.activeInHierarchy) {
                if (!mb.m_Awoken) {
                    mb.m_Awoken = true;
                    s_Behaviours.Add(mb);
                    Call(mb, "Awake");
                }
                if (mb.enabled && !mb.m_OnEnabled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) {
                    mb.m_OnEnabled = true;
                    Call(mb, "OnEnable");
                }
                if (!mb.enabled && mb.m_OnEnabled) {
                    mb.m_OnEnabled = false;
                    Call(mb, "OnDisable");
                }
            } else if (mb.m_OnEnabled) {
                mb.m_OnEnabled = false;
                StopCoroutines(mb);
                Call(mb, "OnDisable");
            } else {
                StopCoroutines(mb);
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            var co = new Coroutine(owner, routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co) {
            if (co == null) return;
            co.m_Stopped = true;
            s_Coroutines.Remove(co);
        }

        internal static void StopCoroutines(MonoBehaviour owner) {
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (co.m_Owner == owner) StopCoroutine(co);
        }

        private static void Advance(Coroutine co) {
            while (!co.m_Stopped) {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try {
                    moved = top.MoveNext();
                } catch (Exception e) {
                    Report(e);
                    StopCoroutine(co);
                    return;
                }
                if (co.m_Stopped) return;
                if (!moved) {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) {
                        co.m_Done = true;
                        s_Coroutines.Remove(co);
                        // Whoever waits on this coroutine resumes in the same frame.
                        foreach (Coroutine waiter in s_Coroutines.Where(w => ReferenceEquals(w.m_Wait, co)).ToList()) {
                            if (!waiter.m_Stopped && !waiter.m_Done && waiter.m_Owner.m_GameObject.activeInHierarchy) Advance(waiter);
                        }
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Wait = y;
                co.m_WaitFrame = Time.frameCount;
                co.m_WaitInEndOfFrame = s_InEndOfFrame;
                if (y is WaitForSeconds w) co.m_WaitUntil = Time.time + w.m_Seconds;
                if (y is Coroutine inner && inner.m_Done) continue;
                return;
            }
        }

        private static bool Ready(Coroutine co, bool endOfFrame) {
            object w = co.m_Wait;
            if (w is WaitForEndOfFrame) {
                return endOfFrame && (!co.m_WaitInEndOfFrame || Time.frameCount > co.m_WaitFrame);
            }
            if (endOfFrame) return false;
            switch (w) {
                case WaitForSeconds _: return Time.time >= co.m_WaitUntil - 1e-5f && Time.frameCount > co.m_WaitFrame;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                case Coroutine inner: return inner.m_Done;
                default: return Time.frameCount > co.m_WaitFrame;
            }
        }

        private static void RunCoroutines(bool endOfFrame) {
            foreach (Coroutine co in s_Coroutines.ToArray()) {
                if (co.m_Stopped || co.m_Done) continue;
                MonoBehaviour owner = co.m_Owner;
                if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy) {
                    StopCoroutine(co);
                    continue;
                }
                bool ready;
                try {
                    ready = Ready(co, endOfFrame);
                } catch (Exception e) {
                    Report(e);
                    StopCoroutine(co);
                    continue;
                }
                if (ready) Advance(co);
            }
        }

        // ---- destruction ----
        internal static void QueueDestroy(Object obj) {
            if (obj.m_DestroyQueued) return;
            obj.m_DestroyQueued = true;
            s_DestroyQueue.Add(obj);
        }

        private static void ProcessDestroyQueue() {
            while (s_DestroyQueue.Count > 0) {
                Object[] batch = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj) {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go) {
                List<GameObject> all = go.Walk(true).ToList();
                foreach (GameObject g in all) {
                    foreach (Component c in g.m_Components.ToArray())
                        if (c is MonoBehaviour mb) Teardown(mb);
                }
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
                foreach (GameObject g in all) {
                    foreach (Component c in g.m_Components) c.m_Destroyed = true;
                    g.m_Destroyed = true;
                }
            } else if (obj is Transform) {
                Debug.LogError("Destroying the transform component is not permitted: destroy the GameObject instead.");
            } else if (obj is Component comp) {
                if (comp is MonoBehaviour mb) Teardown(mb);
                comp.m_Destroyed = true;
                comp.m_GameObject?.m_Components.Remove(comp);
            } else {
                obj.m_Destroyed = true;
            }
        }

        private static void Teardown(MonoBehaviour mb) {
            if (mb.m_Destroyed) return;
            StopCoroutines(mb);
            if (mb.m_OnEnabled) {
                mb.m_OnEnabled = false;
                Call(mb, "OnDisable");
            }
            if (mb.m_Awoken) Call(mb, "OnDestroy");
            mb.m_Destroyed = true;
        }
    }

    public static class Time {
        private static float s_Time;
        private static float s_DeltaTime;
        private static int s_FrameCount;

        public static float time { get { return s_Time; } }
        public static float deltaTime { get { return s_DeltaTime; } }
        public static float realtimeSinceStartup { get { return s_Time; } }
        public static int frameCount { get { return s_FrameCount; } }

        internal static void Advance(float dt) {
            s_DeltaTime = dt;
            s_Time += dt;
            s_FrameCount++;
        }

        internal static void Reset() {
            s_Time = 0f;
            s_DeltaTime = 0f;
            s_FrameCount = 0;
        }
    }
}
