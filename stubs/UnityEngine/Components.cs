// Stand-in for the Unity engine: the built-in components (Camera, Canvas, CanvasGroup, CanvasRenderer, AudioSource, Animator), text layout helpers and RectTransformUtility. Nothing is drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public sealed class Camera : Behaviour {
        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        [SerializeField] private bool m_Orthographic = true;
        [SerializeField] private float m_Aspect = -1f;
        [SerializeField] private float m_Depth;
        [SerializeField] private CameraClearFlags m_ClearFlags = CameraClearFlags.SolidColor;
        [SerializeField] private RenderTexture m_TargetTexture;

        public static Camera main {
            get {
                foreach (Camera c in FindObjectsOfType<Camera>()) if (c.enabled) return c;
                return null;
            }
        }

        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
        public float depth { get { return m_Depth; } set { m_Depth = value; } }
        public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
        public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }

        public float aspect {
            get {
                if (m_Aspect > 0f) return m_Aspect;
                if (m_TargetTexture != null) return (float)m_TargetTexture.width / m_TargetTexture.height;
                return (float)Screen.width / Screen.height;
            }
            set { m_Aspect = value; }
        }

        public int pixelWidth { get { return m_TargetTexture != null ? m_TargetTexture.width : Screen.width; } }
        public int pixelHeight { get { return m_TargetTexture != null ? m_TargetTexture.height : Screen.height; } }

        /// <summary>Nothing is drawn.</summary>
        public void Render() { }
        public void ResetAspect() { m_Aspect = -1f; }

        /// <summary>Orthographic mapping: the camera sees orthographicSize*2 world units vertically, centred on its position.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position) {
            Vector3 cam = transform.position;
            float unitsPerPixel = 2f * m_OrthographicSize / pixelHeight;
            return new Vector3((position.x - cam.x) / unitsPerPixel + pixelWidth / 2f, (position.y - cam.y) / unitsPerPixel + pixelHeight / 2f, position.z - cam.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) {
            Vector3 cam = transform.position;
            float unitsPerPixel = 2f * m_OrthographicSize / pixelHeight;
            return new Vector3((position.x - pixelWidth / 2f) * unitsPerPixel + cam.x, (position.y - pixelHeight / 2f) * unitsPerPixel + cam.y, position.z + cam.z);
        }
    }

    public sealed class Canvas : Behaviour {
        [SerializeField] private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        [SerializeField] private Camera m_WorldCamera;
        [SerializeField] private float m_PlaneDistance = 100f;
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private bool m_OverrideSorting;
        [SerializeField] private float m_ScaleFactor = 1f;

        public RenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; } }
        public Camera worldCamera { get { return m_WorldCamera; } set { m_WorldCamera = value; } }
        public float planeDistance { get { return m_PlaneDistance; } set { m_PlaneDistance = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        public bool overrideSorting { get { return m_OverrideSorting; } set { m_OverrideSorting = value; } }
        public float scaleFactor { get { return m_ScaleFactor; } set { m_ScaleFactor = value; } }
        public string sortingLayerName { get; set; } = "Default";
        public bool isRootCanvas { get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; } }
        public Canvas rootCanvas {
            get {
                Canvas[] all = GetComponentsInParent<Canvas>(true);
                return all.Length > 0 ? all[all.Length - 1] : this;
            }
        }

        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;
        [SerializeField] private bool m_IgnoreParentGroups;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
        public bool ignoreParentGroups { get { return m_IgnoreParentGroups; } set { m_IgnoreParentGroups = value; } }
    }

    public sealed class CanvasRenderer : Component {
        [SerializeField] private bool m_Cull;
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private Color m_Color = Color.white;
        [NonSerialized] private Mesh m_Mesh;

        public bool cull { get { return m_Cull; } set { m_Cull = value; } }
        public void SetMesh(Mesh mesh) { m_Mesh = mesh; }
        public void Clear() { m_Mesh = null; }
        public float GetAlpha() { return m_Alpha; }
        public void SetAlpha(float alpha) { m_Alpha = alpha; }
        public Color GetColor() { return m_Color; }
        public void SetColor(Color color) { m_Color = color; }
        public void SetMaterial(Material material, Texture texture) { }
        public void SetTexture(Texture texture) { }
    }

    /// <summary>Plays nothing; keeps its settings and whether it is playing.</summary>
    public sealed class AudioSource : Behaviour {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_Mute;
        [SerializeField] private bool m_PlayOnAwake = true;
        [NonSerialized] private bool m_Playing;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public bool isPlaying { get { return m_Playing && m_Clip != null; } }
        public float pitch { get; set; } = 1f;
        public float time { get; set; }

        public void Play() { m_Playing = true; }
        public void Play(ulong delay) { m_Playing = true; }
        public void Stop() { m_Playing = false; }
        public void Pause() { m_Playing = false; }
        public void UnPause() { m_Playing = true; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public sealed class AudioListener : Behaviour {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    /// <summary>Keeps the state and parameters it was given; no animation runs.</summary>
    public class Animator : Behaviour {
        [SerializeField] private RuntimeAnimatorController m_Controller;
        [NonSerialized] private readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

        public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; } }
        public float speed { get; set; } = 1f;
        internal string CurrentState { get; private set; }

        public void Play(string stateName) { CurrentState = stateName; }
        public void Play(string stateName, int layer) { CurrentState = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { CurrentState = stateName; }
        public void SetBool(string name, bool value) { m_Parameters[name] = value; }
        public bool GetBool(string name) { return m_Parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetTrigger(string name) { m_Parameters[name] = true; }
        public void ResetTrigger(string name) { m_Parameters.Remove(name); }
        public void SetInteger(string name, int value) { m_Parameters[name] = value; }
        public int GetInteger(string name) { return m_Parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
        public void SetFloat(string name, float value) { m_Parameters[name] = value; }
        public float GetFloat(string name) { return m_Parameters.TryGetValue(name, out object v) && v is float f ? f : 0f; }
        public void Rebind() { m_Parameters.Clear(); }
    }

    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
    public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
    public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }

    public struct TextGenerationSettings {
        public Font font;
        public Color color;
        public int fontSize;
        public float lineSpacing;
        public bool richText;
        public float scaleFactor;
        public FontStyle fontStyle;
        public TextAnchor textAnchor;
        public bool alignByGeometry;
        public bool resizeTextForBestFit;
        public int resizeTextMinSize;
        public int resizeTextMaxSize;
        public bool updateBounds;
        public VerticalWrapMode verticalOverflow;
        public HorizontalWrapMode horizontalOverflow;
        public Vector2 generationExtents;
        public Vector2 pivot;
        public bool generateOutOfBounds;
    }

    /// <summary>Estimates text size: characters of about half the font size wide, lines of 1.2 font sizes high.</summary>
    public sealed class TextGenerator {
        public float GetPreferredWidth(string str, TextGenerationSettings settings) {
            float scale = settings.scaleFactor > 0f ? settings.scaleFactor : 1f;
            int longest = 0;
            foreach (string line in (str ?? string.Empty).Split('\n')) longest = Math.Max(longest, line.Length);
            return longest * settings.fontSize * 0.5f * scale;
        }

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
        public Vector3 normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector2 uv0;
        public Vector2 uv1;
        public Vector2 uv2;
        public Vector2 uv3;

        public static UIVertex simpleVert {
            get { return new UIVertex { color = new Color32(255, 255, 255, 255), normal = Vector3.back, tangent = new Vector4(1f, 0f, 0f, -1f) }; }
        }
    }

    public static class RectTransformUtility {
        /// <summary>Screen point (camera null: overlay, pixels are world units) into the rectangle's local space.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint) {
            Vector3 world = cam == null ? new Vector3(screenPoint.x, screenPoint.y, 0f) : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            Vector3 local = rect.InverseTransformPoint(world);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) {
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 local);
            return rect.rect.Contains(local);
        }

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) {
            if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
            Vector3 s = cam.WorldToScreenPoint(worldPoint);
            return new Vector2(s.x, s.y);
        }
    }
}
