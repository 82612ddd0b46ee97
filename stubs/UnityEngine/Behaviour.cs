// Stand-in for the Unity engine: Behaviour, MonoBehaviour and the coroutine yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Behaviour : Component {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled {
            get { return m_Enabled; }
            set {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour {
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_OnEnabled;
        [NonSerialized] internal bool m_Started;

        /// <summary>Runs the routine at once up to its first yield, then each frame as its yields allow.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_GameObject == null || !m_GameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction {
        internal readonly MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_WaitFrame;
        internal bool m_WaitInEndOfFrame;
        internal float m_WaitUntil;
        internal bool m_Done;
        internal bool m_Stopped;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
            m_Owner = owner;
            m_Stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>A coroutine waiting on it resumes once keepWaiting is false.</summary>
    public abstract class CustomYieldInstruction {
        /// <summary>
        /// Unlike Unity's class, this one is no IEnumerator; Engine reads keepWaiting itself.
        /// </summary>
        public abstract bool keepWaiting { get; }
    }

    /// <summary>An operation that finishes on the frame after it was started (a scene load only once activation is allowed).</summary>
    public class AsyncOperation : YieldInstruction {
        internal int m_DoneFrame;
        internal bool m_NeedsActivation;
        internal Action m_OnActivate;
        private bool m_Activated;
        private bool m_AllowSceneActivation = true;

        /// <summary>
        /// The operation finishes on the next frame whatever it loads, while a Unity operation
        /// takes as many frames as its work needs.
        /// </summary>
        internal AsyncOperation() { m_DoneFrame = Time.frameCount + 1; }

        public bool allowSceneActivation {
            get { return m_AllowSceneActivation; }
            set { m_AllowSceneActivation = value; }
        }

        public bool isDone {
            get {
                if (Time.frameCount < m_DoneFrame) return false;
                if (m_NeedsActivation) {
                    if (!m_AllowSceneActivation) return false;
                    // Activation runs only when isDone is first read after the done frame; Unity
                    // activates the scene in its own loop, read or not.
                    if (!m_Activated) {
                        m_Activated = true;
                        m_OnActivate?.Invoke();
                    }
                }
                return true;
            }
        }
    }

    public class ResourceRequest : AsyncOperation {
        internal Object m_Asset;
        internal ResourceRequest(Object asset) { m_Asset = asset; }
        public Object asset { get { return m_Asset; } }
    }
}
