// Stand-in for the Unity engine: the built-in components (Camera, Canvas, CanvasGroup, CanvasRenderer, AudioSource, Animator), text layout helpers and RectTransformUtility. Nothing is drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    /// <summary>Draws nothing; its orthographic view (orthographicSize world units above and below its position) maps screen points.</summary>
    public sealed class Camera : Behaviour {
        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        [SerializeField] private float m_Aspect = -1f;
        [SerializeField] private RenderTexture m_TargetTexture;

        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
        public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }

        /// <summary>Width over height: the value set, else that of the target texture or the screen.</summary>
        public float aspect {
            get {
                if (m_Aspect > 0f) return m_Aspect;
                return (float)PixelWidth / PixelHeight;
            }
            set { m_Aspect = value; }
        }

        private int PixelWidth { get { return m_TargetTexture != null ? m_TargetTexture.width : Screen.width; } }
        private int PixelHeight { get { return m_TargetTexture != null ? m_TargetTexture.height : Screen.height; } }

        /// <summary>Nothing is drawn.</summary>
        public void Render() { }

        internal Vector3 WorldToScreenPoint(Vector3 position) {
            Vector3 cam = transform.position;
            float unitsPerPixel = 2f * m_OrthographicSize / PixelHeight;
            return new Vector3((position.x - cam.x) / unitsPerPixel + PixelWidth / 2f, (position.y - cam.y) / unitsPerPixel + PixelHeight / 2f, position.z - cam.z);
        }

        internal Vector3 ScreenToWorldPoint(Vector3 position) {
            Vector3 cam = transform.position;
            float unitsPerPixel = 2f * m_OrthographicSize / PixelHeight;
            return new Vector3((position.x - PixelWidth / 2f) * unitsPerPixel + cam.x, (position.y - PixelHeight / 2f) * unitsPerPixel + cam.y, position.z + cam.z);
        }
    }

    public sealed class Canvas : Behaviour {
        [SerializeField] private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        [SerializeField] private Camera m_WorldCamera;
        [SerializeField] private float m_PlaneDistance = 100f;
        [SerializeField] private int m_SortingOrder;

        public RenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; } }
        public Camera worldCamera { get { return m_WorldCamera; } set { m_WorldCamera = value; } }
        public float planeDistance { get { return m_PlaneDistance; } set { m_PlaneDistance = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
    }

    public sealed class CanvasGroup : Behaviour {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
    }

    /// <summary>Keeps the mesh and alpha it is given.</summary>
    public sealed class CanvasRenderer : Component {
        [SerializeField] private bool m_Cull;
        [NonSerialized] private float m_Alpha = 1f;
        [NonSerialized] private Mesh m_Mesh;

        public bool cull { get { return m_Cull; } set { m_Cull = value; } }
        public void SetMesh(Mesh mesh) { m_Mesh = mesh; }
        internal void SetAlpha(float alpha) { m_Alpha = alpha; }
    }

    /// <summary>Plays nothing; keeps its settings.</summary>
    public sealed class AudioSource : Behaviour {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private bool m_Loop;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }

        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { }
    }

    /// <summary>
    /// Keeps its controller; no animation runs. The clips' animation events do: Play(state) calls, at each event's time
    /// after the start, the event's function on the object's behaviours (as the clip's events do). The clips are not
    /// written, so the events a game behaviour waits for are given in m_Events (from a prefab's values file).
    /// </summary>
    public class Animator : Behaviour {
        /// <summary>One animation event of the clip that a state plays: at time seconds, function is called.</summary>
        [Serializable]
        public class StateEvent {
            public string state;
            public float time;
            public string function;
        }

        [SerializeField] private RuntimeAnimatorController m_Controller;
        [SerializeField] private List<StateEvent> m_Events = new List<StateEvent>();
        [NonSerialized] private Coroutine m_Playing;

        public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; } }

        public void Play(string stateName) {
            var events = m_Events.FindAll(e => e.state == stateName);
            events.Sort((a, b) => a.time.CompareTo(b.time));
            MonoBehaviour owner = GetComponent<MonoBehaviour>();
            if (events.Count == 0 || owner == null || !gameObject.activeInHierarchy) return;
            if (m_Playing != null) Engine.StopCoroutine(m_Playing);
            m_Playing = owner.StartCoroutine(RunEvents(events));
        }

        public void Play(string stateName, int layer, float normalizedTime) { Play(stateName); }
        public void SetBool(string name, bool value) { }

        private System.Collections.IEnumerator RunEvents(List<StateEvent> events) {
            float start = Time.time;
            foreach (StateEvent e in events) {
                while (Time.time - start < e.time) yield return null;
                foreach (MonoBehaviour mb in gameObject.GetComponents<MonoBehaviour>()) Engine.Invoke(mb, e.function);
            }
            m_Playing = null;
        }
    }

    public struct TextGenerationSettings {
        public int fontSize;
        public float lineSpacing;
        public float scaleFactor;
        public Vector2 generationExtents;
    }

    /// <summary>Estimates text height: characters half the font size wide, wrapped at the width, lines 1.2 font sizes high.</summary>
    public sealed class TextGenerator {
        public float GetPreferredHeight(string str, TextGenerationSettings settings) {
            float scale = settings.scaleFactor > 0f ? settings.scaleFactor : 1f;
            float fontSize = settings.fontSize > 0 ? settings.fontSize : 14;
            float charWidth = fontSize * 0.5f;
            float width = settings.generationExtents.x;
            int perLine = width > charWidth ? (int)(width / charWidth) : int.MaxValue;
            int lines = 0;
            foreach (string line in (str ?? string.Empty).Split('\n')) {
                lines += Math.Max(1, (line.Length + perLine - 1) / Math.Max(1, perLine));
            }
            float spacing = settings.lineSpacing > 0f ? settings.lineSpacing : 1f;
            return lines * fontSize * 1.2f * spacing * scale;
        }
    }

    [Serializable]
    public struct UIVertex {
        public Vector3 position;
        public Color32 color;
        public Vector2 uv0;
        public Vector2 uv1;
    }

    public static class RectTransformUtility {
        /// <summary>Screen point (camera null: overlay, pixels are world units) into the rectangle's local space.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint) {
            Vector3 world = cam == null ? new Vector3(screenPoint.x, screenPoint.y, 0f) : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            Vector3 local = rect.InverseTransformPoint(world);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) {
            if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
            Vector3 s = cam.WorldToScreenPoint(worldPoint);
            return new Vector2(s.x, s.y);
        }
    }
}
