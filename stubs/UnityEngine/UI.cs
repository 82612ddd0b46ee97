// Stand-in for the Unity engine: UnityEngine.UI (graphics, selectables, toggles, sliders, scroll views, layout, mesh helpers). Values are kept and events raised; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    /// <summary>
    /// Graphics keep a material, a colour and a one-quad mesh; selectables gate their events on
    /// their own flag and on the CanvasGroups above them; toggles keep a group consistent through
    /// isOn; and the scroll view turns normalized positions into the content's anchored offset.
    /// </summary>
    public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5 }

    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour {
        private static Material s_DefaultMaterial;

        [SerializeField] private Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        /// <summary>The material set, else the shared default UI material.</summary>
        public virtual Material material {
            get {
                if (m_Material != null) return m_Material;
                return s_DefaultMaterial ?? (s_DefaultMaterial = new Material(Shader.Find("UI/Default")));
            }
            set {
                if (m_Material == value) return;
                m_Material = value;
                SetMaterialDirty();
            }
        }

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public CanvasRenderer canvasRenderer {
            get {
                CanvasRenderer cr = GetComponent<CanvasRenderer>();
                return cr != null ? cr : gameObject.AddComponent<CanvasRenderer>();
            }
        }

        /// <summary>
        /// Reads the material's texture, unlike Unity's Graphic, which gives a plain white texture;
        /// Image here does not override it, so a sprite's texture is never used.
        /// </summary>
        public virtual Texture mainTexture { get { return material.mainTexture; } }

        /// <summary>Nothing is drawn, so nothing is rebuilt later.</summary>
        public virtual void SetMaterialDirty() { }

        /// <summary>Alpha is set at once (no fade).</summary>
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) {
            canvasRenderer.SetAlpha(alpha);
        }

        /// <summary>As the canvas update would call it: PreRender builds the geometry.</summary>
        public virtual void Rebuild(CanvasUpdate update) {
            if (update == CanvasUpdate.PreRender) UpdateGeometry();
        }

        /// <summary>OnPopulateMesh, then the mesh effects beside the graphic, then the mesh goes to the CanvasRenderer.</summary>
        protected virtual void UpdateGeometry() {
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            foreach (BaseMeshEffect effect in gameObject.GetComponents<BaseMeshEffect>()) effect.ModifyMesh(vh);
            canvasRenderer.SetMesh(vh.ToMesh());
        }

        /// <summary>One quad over the rect (bottom-left, top-left, top-right, bottom-right), in the graphic's colour.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh) {
            Rect r = rectTransform.rect;
            vh.Clear();
            vh.AddQuad(r, m_Color);
        }

        /// <summary>True when the graphic takes raycasts (active, enabled, raycastTarget).</summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera) {
            // The point and camera are ignored and no parent is asked, unlike Unity, where raycast
            // filters up the hierarchy, such as a CanvasGroup that blocks raycasts, can refuse the
            // hit.
            return isActiveAndEnabled && m_RaycastTarget;
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        /// <summary>The RectTransform takes the sprite's pixel size.</summary>
        public void SetNativeSize() {
            if (m_Sprite == null) return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            // Uses the sprite's raw pixel rect, unlike Unity, which divides it by the sprite's
            // pixels per unit over the canvas reference.
            rectTransform.sizeDelta = m_Sprite.rect.size;
        }
    }

    public class RawImage : MaskableGraphic {
        [SerializeField] private Texture m_Texture;
        [SerializeField] private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
        public Rect uvRect { get { return m_UVRect; } set { m_UVRect = value; } }

        public override Texture mainTexture { get { return m_Texture != null ? m_Texture : base.mainTexture; } }

        /// <summary>The RectTransform takes the texture's pixel size (of the uvRect part).</summary>
        public void SetNativeSize() {
            Texture t = mainTexture;
            if (t == null) return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            // No rounding, unlike Unity, which rounds each side to whole pixels.
            rectTransform.sizeDelta = new Vector2(t.width * m_UVRect.width, t.height * m_UVRect.height);
        }
    }

    public class Text : MaskableGraphic {
        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private float m_LineSpacing = 1f;
        [NonSerialized] private TextGenerator m_LayoutGenerator;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }

        public TextGenerator cachedTextGeneratorForLayout { get { return m_LayoutGenerator ?? (m_LayoutGenerator = new TextGenerator()); } }

        public TextGenerationSettings GetGenerationSettings(Vector2 extents) {
            // No font, alignment or colour is filled and the scale is fixed at 1, unlike Unity,
            // which takes the scale from the canvas and the rest from the Text.
            return new TextGenerationSettings {
                fontSize = m_FontSize,
                lineSpacing = m_LineSpacing,
                scaleFactor = 1f,
                generationExtents = extents,
            };
        }
    }

    // ---- selectables ----
    [Serializable]
    public struct SpriteState {
        [SerializeField] private Sprite m_HighlightedSprite;
        [SerializeField] private Sprite m_PressedSprite;
        [SerializeField] private Sprite m_DisabledSprite;

        public Sprite highlightedSprite { get { return m_HighlightedSprite; } set { m_HighlightedSprite = value; } }
        public Sprite pressedSprite { get { return m_PressedSprite; } set { m_PressedSprite = value; } }
        public Sprite disabledSprite { get { return m_DisabledSprite; } set { m_DisabledSprite = value; } }
    }

    [Serializable]
    public class AnimationTriggers {
        [SerializeField] private string m_NormalTrigger = "Normal";
        [SerializeField] private string m_HighlightedTrigger = "Highlighted";
        [SerializeField] private string m_PressedTrigger = "Pressed";
        [SerializeField] private string m_DisabledTrigger = "Disabled";

        public string normalTrigger { get { return m_NormalTrigger; } set { m_NormalTrigger = value; } }
        public string highlightedTrigger { get { return m_HighlightedTrigger; } set { m_HighlightedTrigger = value; } }
        public string pressedTrigger { get { return m_PressedTrigger; } set { m_PressedTrigger = value; } }
        public string disabledTrigger { get { return m_DisabledTrigger; } set { m_DisabledTrigger = value; } }
    }

    public class Selectable : UIBehaviour {
        public enum Transition { None = 0, ColorTint = 1, SpriteSwap = 2, Animation = 3 }

        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;
        [SerializeField] private Transition m_Transition = Transition.ColorTint;
        [SerializeField] private SpriteState m_SpriteState;
        [SerializeField] private AnimationTriggers m_AnimationTriggers = new AnimationTriggers();

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public Image image { get { return m_TargetGraphic as Image; } set { m_TargetGraphic = value; } }
        public Transition transition { get { return m_Transition; } set { m_Transition = value; } }
        public SpriteState spriteState { get { return m_SpriteState; } set { m_SpriteState = value; } }
        public AnimationTriggers animationTriggers { get { return m_AnimationTriggers; } set { m_AnimationTriggers = value; } }

        /// <summary>Interactable, and no CanvasGroup above it forbids interaction.</summary>
        internal bool IsInteractable() {
            if (!m_Interactable) return false;
            // The walk does not stop at a group with ignoreParentGroups, unlike Unity, where such
            // a group hides the groups above it.
            for (Transform t = transform; t != null; t = t.parent) {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.interactable) return false;
            }
            return true;
        }

        /// <summary>A selectable made by the stand-in gets an Image beside it as its target graphic.</summary>
        internal override void StandInSetup() {
            if (m_TargetGraphic == null) {
                Graphic g = GetComponent<Graphic>();
                m_TargetGraphic = g != null ? g : gameObject.AddComponent<Image>();
            }
        }
    }

    public class Button : Selectable, IPointerClickHandler {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        /// <summary>A tap raises onClick when the button is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData) {
            // Any pointer button clicks, unlike Unity, which reacts to the left button only;
            // Toggle.OnPointerClick does the same.
            if (!IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleGroup m_Group;
        [SerializeField] private ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public ToggleGroup group {
            get { return m_Group; }
            set {
                if (m_Group != null) m_Group.UnregisterToggle(this);
                m_Group = value;
                if (m_Group != null) {
                    m_Group.RegisterToggle(this);
                    if (m_IsOn && IsActive()) m_Group.NotifyToggleOn(this);
                }
            }
        }

        /// <summary>A change raises onValueChanged; switching on turns the group's other toggles off, and a group that may not be all off keeps this one on.</summary>
        public bool isOn {
            get { return m_IsOn; }
            set {
                if (m_IsOn == value) return;
                m_IsOn = value;
                // Only this toggle's activity is checked, unlike Unity, which also needs the group
                // active and enabled.
                if (m_Group != null && IsActive()) {
                    if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)) {
                        m_IsOn = true;
                        m_Group.NotifyToggleOn(this);
                    }
                }
                m_OnValueChanged.Invoke(m_IsOn);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData) {
            if (!IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }

        private void OnEnable() {
            if (m_Group != null) m_Group.RegisterToggle(this);
        }

        private void OnDisable() {
            if (m_Group != null) m_Group.UnregisterToggle(this);
        }
    }

    public class ToggleGroup : UIBehaviour {
        [SerializeField] private bool m_AllowSwitchOff;
        [NonSerialized] private readonly List<Toggle> m_Toggles = new List<Toggle>();

        internal bool allowSwitchOff { get { return m_AllowSwitchOff; } }

        internal void RegisterToggle(Toggle toggle) { if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle); }
        internal void UnregisterToggle(Toggle toggle) { m_Toggles.Remove(toggle); }

        private Toggle[] Members { get { return m_Toggles.Where(t => t != null && t.group == this).ToArray(); } }

        /// <summary>Turns every other toggle of the group off.</summary>
        public void NotifyToggleOn(Toggle toggle) {
            foreach (Toggle t in Members) {
                if (t != toggle) t.isOn = false;
            }
        }

        public bool AnyTogglesOn() { return Members.Any(t => t.isOn); }

        public void SetAllTogglesOff() {
            bool old = m_AllowSwitchOff;
            m_AllowSwitchOff = true;
            foreach (Toggle t in Members) t.isOn = false;
            m_AllowSwitchOff = old;
        }
    }

    public class Slider : Selectable {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        /// <summary>Clamped to the slider's range, the default 0..1 (the game sets fractions); a change raises onValueChanged.</summary>
        public virtual float value {
            get { return m_Value; }
            set {
                // There is no minValue, maxValue or wholeNumbers here, which in Unity set the
                // clamp and the rounding.
                float v = Mathf.Clamp01(value);
                if (m_Value == v) return;
                m_Value = v;
                m_OnValueChanged.Invoke(v);
            }
        }
    }

    public class ScrollRect : UIBehaviour {
        [SerializeField] private RectTransform m_Content;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }

        /// <summary>A scroll view made by the stand-in gets a child named Content to scroll.</summary>
        internal override void StandInSetup() {
            if (m_Content != null) return;
            var go = new GameObject("Content", typeof(RectTransform));
            go.transform.SetParent(transform, false);
            m_Content = (RectTransform)go.transform;
        }

        private float Hidden(int axis) {
            if (m_Content == null) return 0f;
            RectTransform view = (RectTransform)transform;
            Vector2 content = m_Content.rect.size, shown = view.rect.size;
            return axis == 0 ? content.x - shown.x : content.y - shown.y;
        }

        /// <summary>0 at the left edge, 1 at the right; setting it moves the content.</summary>
        public float horizontalNormalizedPosition {
            get {
                float hidden = Hidden(0);
                // Gives 0 when the content fits the view, unlike Unity, which picks 0 or 1 by
                // comparing the view's and content's lower edges and does not clamp while
                // overscrolling.
                return hidden <= 0f ? 0f : Mathf.Clamp01(-m_Content.anchoredPosition.x / hidden);
            }
            set {
                if (m_Content == null) return;
                Vector2 p = m_Content.anchoredPosition;
                p.x = -value * Math.Max(0f, Hidden(0));
                m_Content.anchoredPosition = p;
            }
        }

        /// <summary>0 at the bottom, 1 at the top; setting it moves the content.</summary>
        public float verticalNormalizedPosition {
            get {
                float hidden = Hidden(1);
                return hidden <= 0f ? 0f : Mathf.Clamp01(1f - m_Content.anchoredPosition.y / hidden);
            }
            set {
                if (m_Content == null) return;
                Vector2 p = m_Content.anchoredPosition;
                p.y = (1f - value) * Math.Max(0f, Hidden(1));
                m_Content.anchoredPosition = p;
            }
        }
    }

    public class GraphicRaycaster : BaseRaycaster { }

    public class LayoutElement : UIBehaviour {
        [SerializeField] private float m_PreferredHeight = -1f;
        public float preferredHeight { get { return m_PreferredHeight; } set { m_PreferredHeight = value; } }
    }

    public class HorizontalLayoutGroup : UIBehaviour { }

    // ---- mesh ----
    public abstract class BaseMeshEffect : UIBehaviour {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    /// <summary>The vertices and triangles a Graphic builds.</summary>
    public class VertexHelper {
        private readonly List<UIVertex> m_Vertices = new List<UIVertex>();
        private readonly List<int> m_Indices = new List<int>();

        public int currentVertCount { get { return m_Vertices.Count; } }

        public void Clear() {
            m_Vertices.Clear();
            m_Indices.Clear();
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = m_Vertices[i]; }
        public void SetUIVertex(UIVertex vertex, int i) { m_Vertices[i] = vertex; }

        internal void AddQuad(Rect r, Color32 color) {
            int start = m_Vertices.Count;
            m_Vertices.Add(new UIVertex { position = new Vector3(r.xMin, r.yMin, 0f), color = color, uv0 = new Vector2(0f, 0f) });
            m_Vertices.Add(new UIVertex { position = new Vector3(r.xMin, r.yMax, 0f), color = color, uv0 = new Vector2(0f, 1f) });
            m_Vertices.Add(new UIVertex { position = new Vector3(r.xMax, r.yMax, 0f), color = color, uv0 = new Vector2(1f, 1f) });
            m_Vertices.Add(new UIVertex { position = new Vector3(r.xMax, r.yMin, 0f), color = color, uv0 = new Vector2(1f, 0f) });
            m_Indices.AddRange(new[] { start, start + 1, start + 2, start + 2, start + 3, start });
        }

        internal Mesh ToMesh() {
            return new Mesh {
                vertices = m_Vertices.Select(v => v.position).ToArray(),
                uv = m_Vertices.Select(v => v.uv0).ToArray(),
                triangles = m_Indices.ToArray(),
            };
        }
    }
}
