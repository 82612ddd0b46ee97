// Stand-in for the Unity engine: UnityEngine.Events (UnityAction, UnityEvent) and UnityEngine.EventSystems (pointer events, EventTrigger, ExecuteEvents).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// One editor-wired call: a method of m_Target by name, called with the fixed argument of m_Mode (1 object, 2 int,
    /// 3 string, 4 bool) or, in mode 0, with the event's own arguments when the method takes them (else with none).
    /// </summary>
    [Serializable]
    public class PersistentCall {
        public Object m_Target;
        public string m_MethodName;
        public int m_Mode;
        public Object m_ObjectArgument;
        public int m_IntArgument;
        public string m_StringArgument;
        public bool m_BoolArgument;

        internal void Invoke(object[] args) {
            if (Object.IsNull(m_Target)) return;
            object[] fixedArgs = m_Mode == 1 ? new object[] { m_ObjectArgument } : m_Mode == 2 ? new object[] { m_IntArgument }
                : m_Mode == 3 ? new object[] { m_StringArgument } : m_Mode == 4 ? new object[] { m_BoolArgument } : null;
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
            var methods = m_Target.GetType().GetMethods(flags).Where(m => m.Name == m_MethodName).ToList();
            foreach (object[] call in fixedArgs != null ? new[] { fixedArgs } : new[] { args, new object[0] }) {
                var method = methods.FirstOrDefault(m => m.GetParameters().Length == call.Length
                    && m.GetParameters().Select((p, i) => call[i] == null || p.ParameterType.IsInstanceOfType(call[i])).All(ok => ok));
                if (method == null) continue;
                try {
                    method.Invoke(m_Target, call);
                } catch (System.Reflection.TargetInvocationException e) {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
                }
                return;
            }
            throw new MissingMethodException(m_Target.GetType().Name, m_MethodName);
        }
    }

    /// <summary>
    /// Runtime listeners and the editor-wired calls of the prefab (m_PersistentCalls, set from a prefab's values file);
    /// Invoke calls the wired ones, then a copy of the runtime list, in order.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase {
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] private List<Delegate> m_Calls;

        internal List<Delegate> Calls { get { return m_Calls ?? (m_Calls = new List<Delegate>()); } }

        internal void AddCall(Delegate call) { if (call != null) Calls.Add(call); }
        internal void RemoveCall(Delegate call) { Calls.RemoveAll(d => d.Equals(call)); }
        internal Delegate[] Snapshot(params object[] args) {
            foreach (PersistentCall call in m_PersistentCalls.ToArray()) call.Invoke(args);
            return Calls.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }
        public void Invoke() {
            foreach (Delegate d in Snapshot()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }
        public void Invoke(T0 arg0) {
            foreach (Delegate d in Snapshot(arg0)) ((UnityAction<T0>)d)(arg0);
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase {
        public void AddListener(UnityAction<T0, T1> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { RemoveCall(call); }
        public void Invoke(T0 arg0, T1 arg1) {
            foreach (Delegate d in Snapshot(arg0, arg1)) ((UnityAction<T0, T1>)d)(arg0, arg1);
        }
    }
}

namespace UnityEngine.EventSystems {
    using UnityEngine.Events;

    public abstract class UIBehaviour : MonoBehaviour {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour { }

    public abstract class BaseRaycaster : UIBehaviour { }

    public class BaseEventData {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public Camera pressEventCamera { get; set; }
    }

    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler {
        void OnPointerClick(PointerEventData eventData);
    }

    public enum EventTriggerType {
        PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6, Scroll = 7,
        UpdateSelected = 8, Select = 9, Deselect = 10, Move = 11, InitializePotentialDrag = 12, BeginDrag = 13, EndDrag = 14,
        Submit = 15, Cancel = 16,
    }

    public class EventTrigger : MonoBehaviour, IPointerClickHandler {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] private List<Entry> m_Delegates;

        public List<Entry> triggers {
            get { return m_Delegates ?? (m_Delegates = new List<Entry>()); }
            set { m_Delegates = value; }
        }

        /// <summary>Raises the callbacks of the PointerClick entries.</summary>
        public virtual void OnPointerClick(PointerEventData eventData) {
            foreach (Entry e in triggers.ToArray())
                if (e.eventID == EventTriggerType.PointerClick && e.callback != null) e.callback.Invoke(eventData);
        }
    }

    /// <summary>Host: a tap on a GameObject, as the event system sends it.</summary>
    public static class ExecuteEvents {
        /// <summary>
        /// Sends OnPointerClick to the active and enabled click handlers (Button, Toggle, EventTrigger, the game's own) on
        /// target, or on the first object up from it that has one; returns the object that took the click, or null.
        /// </summary>
        public static GameObject Click(GameObject target) {
            var data = new PointerEventData(null);
            for (Transform t = target.transform; t != null; t = t.parent) {
                if (!t.gameObject.activeInHierarchy) return null;
                List<IPointerClickHandler> handlers = t.gameObject.GetComponents<IPointerClickHandler>()
                    .Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();
                if (handlers.Count == 0) continue;
                foreach (IPointerClickHandler h in handlers) h.OnPointerClick(data);
                return t.gameObject;
            }
            return null;
        }
    }
}
