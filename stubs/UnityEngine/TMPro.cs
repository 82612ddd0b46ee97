// Stand-in for the TextMesh Pro package (namespace TMPro): text, input field, dropdown, links. Values are kept and events raised; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro {
    public enum TextAlignmentOptions {
        TopLeft = 257, Top = 258, TopRight = 260, TopJustified = 264,
        Left = 513, Center = 514, Right = 516, Justified = 520,
        BottomLeft = 1025, Bottom = 1026, BottomRight = 1028,
        BaselineLeft = 2049, Baseline = 2050, BaselineRight = 2052,
        MidlineLeft = 4097, Midline = 4098, MidlineRight = 4100,
        CaplineLeft = 8193, Capline = 8194, CaplineRight = 8196,
        Converted = 65535,
    }

    [Flags]
    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32, Strikethrough = 64 }

    public enum TextOverflowModes { Overflow = 0, Ellipsis = 1, Masking = 2, Truncate = 3, ScrollRect = 4, Page = 5, Linked = 6 }

    [Serializable]
    public struct VertexGradient {
        public Color topLeft;
        public Color topRight;
        public Color bottomLeft;
        public Color bottomRight;

        public VertexGradient(Color color) { topLeft = topRight = bottomLeft = bottomRight = color; }

        public VertexGradient(Color color0, Color color1, Color color2, Color color3) {
            topLeft = color0;
            topRight = color1;
            bottomLeft = color2;
            bottomRight = color3;
        }
    }

    public class TMP_FontAsset : ScriptableObject { }

    public struct TMP_LinkInfo {
        public TMP_Text textComponent;
        public int hashCode;
        public int linkIdFirstCharacterIndex;
        public int linkIdLength;
        public int linkTextfirstCharacterIndex;
        public int linkTextLength;
        internal string m_LinkId;
        internal string m_LinkText;

        public string GetLinkID() { return m_LinkId ?? string.Empty; }
        public string GetLinkText() { return m_LinkText ?? string.Empty; }
    }

    /// <summary>What the text shows once its tags are taken out: the character count and the links.</summary>
    public class TMP_TextInfo {
        public TMP_Text textComponent;
        public int characterCount;
        public int lineCount;
        public int linkCount;
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];

        public TMP_TextInfo() { }
        public TMP_TextInfo(TMP_Text textComponent) { this.textComponent = textComponent; }

        private static readonly Regex s_Tag = new Regex("<[^<>]*>");
        private static readonly Regex s_LinkOpen = new Regex("^<link=[\"']?([^\"'>]*)[\"']?>$", RegexOptions.IgnoreCase);

        internal string visibleText = string.Empty;

        internal void Parse(string text, bool richText) {
            text = text ?? string.Empty;
            var visible = new StringBuilder();
            var links = new List<TMP_LinkInfo>();
            int linkStart = -1;
            string linkId = null;
            int pos = 0;
            if (richText) {
                foreach (Match m in s_Tag.Matches(text)) {
                    visible.Append(text, pos, m.Index - pos);
                    pos = m.Index + m.Length;
                    Match open = s_LinkOpen.Match(m.Value);
                    if (open.Success) {
                        linkStart = visible.Length;
                        linkId = open.Groups[1].Value;
                    } else if (m.Value.Equals("</link>", StringComparison.OrdinalIgnoreCase) && linkId != null) {
                        links.Add(new TMP_LinkInfo {
                            textComponent = textComponent,
                            hashCode = linkId.GetHashCode(),
                            linkTextfirstCharacterIndex = linkStart,
                            linkTextLength = visible.Length - linkStart,
                            linkIdLength = linkId.Length,
                            m_LinkId = linkId,
                            m_LinkText = visible.ToString(linkStart, visible.Length - linkStart),
                        });
                        linkId = null;
                    }
                }
            }
            visible.Append(text, pos, text.Length - pos);
            visibleText = visible.ToString();
            characterCount = visibleText.Length;
            lineCount = visibleText.Split('\n').Length;
            linkInfo = links.ToArray();
            linkCount = linkInfo.Length;
        }
    }

    public abstract class TMP_Text : MaskableGraphic {
        [SerializeField] protected string m_text = string.Empty;
        [SerializeField] protected float m_fontSize = 36f;
        [SerializeField] protected TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;
        [SerializeField] protected bool m_enableVertexGradient;
        [SerializeField] protected VertexGradient m_fontColorGradient = new VertexGradient(Color.white);
        [SerializeField] protected bool m_isRichText = true;
        [SerializeField] protected bool m_enableWordWrapping = true;
        [SerializeField] protected TextOverflowModes m_overflowMode = TextOverflowModes.Overflow;
        [SerializeField] protected FontStyles m_fontStyle = FontStyles.Normal;
        [SerializeField] protected bool m_enableAutoSizing;
        [SerializeField] protected TMP_FontAsset m_fontAsset;
        [SerializeField] protected Vector4 m_margin;
        [SerializeField] protected float m_characterSpacing;
        [SerializeField] protected float m_lineSpacing;
        [SerializeField] protected int m_maxVisibleCharacters = 99999;
        [NonSerialized] private TMP_TextInfo m_TextInfo;
        [NonSerialized] private string m_ParsedText;

        public virtual string text {
            get { return m_text; }
            set {
                value = value ?? string.Empty;
                if (m_text == value) return;
                m_text = value;
                SetVerticesDirty();
            }
        }

        public void SetText(string sourceText) { text = sourceText; }
        public void SetText(string sourceText, bool syncTextInputBox) { text = sourceText; }
        public void SetText(string format, float arg0) { text = FormatNumbers(format, arg0); }
        public void SetText(string format, float arg0, float arg1) { text = FormatNumbers(format, arg0, arg1); }
        public void SetText(string format, float arg0, float arg1, float arg2) { text = FormatNumbers(format, arg0, arg1, arg2); }

        private static string FormatNumbers(string format, params float[] args) {
            return Regex.Replace(format, @"\{(\d+)(?::(\d+))?\}", m => {
                int i = int.Parse(m.Groups[1].Value);
                if (i >= args.Length) return m.Value;
                return m.Groups[2].Success ? args[i].ToString("F" + m.Groups[2].Value) : args[i].ToString();
            });
        }

        public float fontSize { get { return m_fontSize; } set { m_fontSize = value; } }
        public TextAlignmentOptions alignment { get { return m_textAlignment; } set { m_textAlignment = value; } }
        public bool enableVertexGradient { get { return m_enableVertexGradient; } set { m_enableVertexGradient = value; } }
        public VertexGradient colorGradient { get { return m_fontColorGradient; } set { m_fontColorGradient = value; } }
        public bool richText { get { return m_isRichText; } set { m_isRichText = value; } }
        public bool enableWordWrapping { get { return m_enableWordWrapping; } set { m_enableWordWrapping = value; } }
        public TextOverflowModes overflowMode { get { return m_overflowMode; } set { m_overflowMode = value; } }
        public FontStyles fontStyle { get { return m_fontStyle; } set { m_fontStyle = value; } }
        public bool enableAutoSizing { get { return m_enableAutoSizing; } set { m_enableAutoSizing = value; } }
        public TMP_FontAsset font { get { return m_fontAsset; } set { m_fontAsset = value; } }
        public Vector4 margin { get { return m_margin; } set { m_margin = value; } }
        public float characterSpacing { get { return m_characterSpacing; } set { m_characterSpacing = value; } }
        public float lineSpacing { get { return m_lineSpacing; } set { m_lineSpacing = value; } }
        public int maxVisibleCharacters { get { return m_maxVisibleCharacters; } set { m_maxVisibleCharacters = value; } }
        public Color faceColor { get { return color; } set { color = value; } }

        /// <summary>The text's characters and links (tags taken out), brought up to date with the text.</summary>
        public TMP_TextInfo textInfo {
            get {
                if (m_TextInfo == null) m_TextInfo = new TMP_TextInfo(this);
                if (!ReferenceEquals(m_ParsedText, m_text)) {
                    m_TextInfo.Parse(m_text, m_isRichText);
                    m_ParsedText = m_text;
                }
                return m_TextInfo;
            }
        }

        public void ForceMeshUpdate() { var _ = textInfo; }
        public void ForceMeshUpdate(bool ignoreActiveState) { ForceMeshUpdate(); }

        public string GetParsedText() { return textInfo.visibleText; }

        internal float CharWidth { get { return m_fontSize * 0.5f + m_characterSpacing; } }
        internal float LineHeight { get { return m_fontSize * 1.2f + m_lineSpacing; } }

        /// <summary>Size estimate: characters half the font size wide, lines 1.2 font sizes high, no wrapping.</summary>
        public Vector2 GetPreferredValues() { return GetPreferredValues(m_text); }

        public Vector2 GetPreferredValues(string text) {
            var info = new TMP_TextInfo(this);
            info.Parse(text, m_isRichText);
            string[] lines = info.visibleText.Split('\n');
            int longest = lines.Max(l => l.Length);
            return new Vector2(longest * CharWidth + m_margin.x + m_margin.z, lines.Length * LineHeight + m_margin.y + m_margin.w);
        }

        public Vector2 GetPreferredValues(float width, float height) { return GetPreferredValues(m_text, width, height); }

        public Vector2 GetPreferredValues(string text, float width, float height) {
            Vector2 unwrapped = GetPreferredValues(text);
            if (!m_enableWordWrapping || width <= 0f || unwrapped.x <= width) return unwrapped;
            var info = new TMP_TextInfo(this);
            info.Parse(text, m_isRichText);
            int perLine = Math.Max(1, (int)(width / CharWidth));
            int lines = info.visibleText.Split('\n').Sum(l => Math.Max(1, (l.Length + perLine - 1) / perLine));
            return new Vector2(width, lines * LineHeight);
        }

        public float preferredWidth { get { return GetPreferredValues().x; } }
        public float preferredHeight {
            get {
                float w = rectTransform != null ? rectTransform.rect.width : 0f;
                return GetPreferredValues(m_text, w, 0f).y;
            }
        }

        /// <summary>Visible character index at a local point, laid out from the rect's top-left as GetPreferredValues does (-1 if none).</summary>
        internal int CharacterAtLocalPoint(Vector2 local) {
            if (rectTransform == null) return -1;
            Rect r = rectTransform.rect;
            string visible = textInfo.visibleText;
            int perLine = m_enableWordWrapping ? Math.Max(1, (int)(r.width / CharWidth)) : int.MaxValue;
            int row = (int)Math.Floor((r.yMax - local.y - m_margin.y) / LineHeight);
            int col = (int)Math.Floor((local.x - r.xMin - m_margin.x) / CharWidth);
            if (row < 0 || col < 0 || col >= perLine) return -1;
            int index = 0, line = 0;
            foreach (string l in visible.Split('\n')) {
                int wraps = Math.Max(1, (l.Length + perLine - 1) / perLine);
                for (int w = 0; w < wraps; w++, line++) {
                    int start = w * perLine;
                    int len = Math.Min(perLine, l.Length - start);
                    if (line == row) return col < len ? index + start + col : -1;
                }
                index += l.Length + 1;
            }
            return -1;
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public static class TMP_TextUtilities {
        private static Vector2 LocalPoint(RectTransform rt, Vector3 position, Camera camera) {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, position, camera, out Vector2 local);
            return local;
        }

        public static bool IsIntersectingRectTransform(RectTransform rectTransform, Vector3 position, Camera camera) {
            if (rectTransform == null) return false;
            return rectTransform.rect.Contains(LocalPoint(rectTransform, position, camera));
        }

        /// <summary>Index in textInfo.linkInfo of the link under the point, or -1.</summary>
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera) {
            TMP_TextInfo info = text.textInfo;
            int ch = text.CharacterAtLocalPoint(LocalPoint(text.rectTransform, position, camera));
            if (ch < 0) return -1;
            for (int i = 0; i < info.linkCount; i++) {
                TMP_LinkInfo l = info.linkInfo[i];
                if (ch >= l.linkTextfirstCharacterIndex && ch < l.linkTextfirstCharacterIndex + l.linkTextLength) return i;
            }
            return -1;
        }
    }

    public class TMP_InputField : Selectable, IPointerClickHandler {
        public enum ContentType { Standard = 0, Autocorrected = 1, IntegerNumber = 2, DecimalNumber = 3, Alphanumeric = 4, Name = 5, EmailAddress = 6, Password = 7, Pin = 8, Custom = 9 }
        public enum LineType { SingleLine = 0, MultiLineSubmit = 1, MultiLineNewline = 2 }
        public enum InputType { Standard = 0, AutoCorrect = 1, Password = 2 }

        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class SelectionEvent : UnityEvent<string> { }

        [SerializeField] protected TMP_Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] private ContentType m_ContentType = ContentType.Standard;
        [SerializeField] private InputType m_InputType = InputType.Standard;
        [SerializeField] private LineType m_LineType = LineType.SingleLine;
        [SerializeField] private bool m_ReadOnly;
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private SubmitEvent m_OnSubmit = new SubmitEvent();
        [SerializeField] private SelectionEvent m_OnSelect = new SelectionEvent();
        [SerializeField] private SelectionEvent m_OnDeselect = new SelectionEvent();
        [NonSerialized] private bool m_Focused;

        public TMP_Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; } }
        public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; } }
        public ContentType contentType { get { return m_ContentType; } set { m_ContentType = value; } }
        public InputType inputType { get { return m_InputType; } set { m_InputType = value; } }
        public LineType lineType { get { return m_LineType; } set { m_LineType = value; } }
        public bool readOnly { get { return m_ReadOnly; } set { m_ReadOnly = value; } }
        public bool isFocused { get { return m_Focused; } }
        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
        public SubmitEvent onSubmit { get { return m_OnSubmit; } set { m_OnSubmit = value; } }
        public SelectionEvent onSelect { get { return m_OnSelect; } set { m_OnSelect = value; } }
        public SelectionEvent onDeselect { get { return m_OnDeselect; } set { m_OnDeselect = value; } }

        /// <summary>0 means no limit; a longer text is cut to the limit.</summary>
        public int characterLimit {
            get { return m_CharacterLimit; }
            set {
                m_CharacterLimit = Math.Max(0, value);
                if (m_CharacterLimit > 0 && m_Text.Length > m_CharacterLimit) text = m_Text.Substring(0, m_CharacterLimit);
            }
        }

        public string text {
            get { return m_Text; }
            set { SetText(value, true); }
        }

        public void SetTextWithoutNotify(string input) { SetText(input, false); }

        private void SetText(string value, bool sendCallback) {
            value = value ?? string.Empty;
            if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
            if (m_Text == value) return;
            m_Text = value;
            if (m_TextComponent != null) {
                bool hidden = m_ContentType == ContentType.Password || m_ContentType == ContentType.Pin || m_InputType == InputType.Password;
                m_TextComponent.text = hidden ? new string('*', value.Length) : value;
            }
            if (m_Placeholder != null) m_Placeholder.enabled = value.Length == 0;
            if (sendCallback) m_OnValueChanged.Invoke(m_Text);
        }

        /// <summary>Takes the keyboard focus (the host types with `text`).</summary>
        public void ActivateInputField() {
            if (m_Focused) return;
            m_Focused = true;
            m_OnSelect.Invoke(m_Text);
        }

        public void DeactivateInputField() {
            if (!m_Focused) return;
            m_Focused = false;
            m_OnEndEdit.Invoke(m_Text);
            m_OnDeselect.Invoke(m_Text);
        }

        public override void Select() {
            base.Select();
            ActivateInputField();
        }

        public virtual void OnPointerClick(PointerEventData eventData) {
            if (!IsActive() || !IsInteractable()) return;
            ActivateInputField();
        }

        internal override void StandInSetup() {
            base.StandInSetup();
            if (m_TextComponent == null) {
                var go = new GameObject("Text", typeof(RectTransform));
                go.transform.SetParent(transform, false);
                m_TextComponent = go.AddComponent<TextMeshProUGUI>();
            }
        }
    }

    public class TMP_Dropdown : Selectable, IPointerClickHandler {
        [Serializable]
        public class OptionData {
            [SerializeField] private string m_Text;
            [SerializeField] private Sprite m_Image;

            public OptionData() { }
            public OptionData(string text) { m_Text = text; }
            public OptionData(Sprite image) { m_Image = image; }
            public OptionData(string text, Sprite image) { m_Text = text; m_Image = image; }

            public string text { get { return m_Text; } set { m_Text = value; } }
            public Sprite image { get { return m_Image; } set { m_Image = value; } }
        }

        [Serializable]
        public class OptionDataList {
            [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
            public List<OptionData> options { get { return m_Options; } set { m_Options = value; } }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] private TMP_Text m_CaptionText;
        [SerializeField] private Image m_CaptionImage;
        [SerializeField] private TMP_Text m_ItemText;
        [SerializeField] private int m_Value;
        [SerializeField] private OptionDataList m_Options = new OptionDataList();
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

        public TMP_Text captionText { get { return m_CaptionText; } set { m_CaptionText = value; RefreshShownValue(); } }
        public Image captionImage { get { return m_CaptionImage; } set { m_CaptionImage = value; RefreshShownValue(); } }
        public TMP_Text itemText { get { return m_ItemText; } set { m_ItemText = value; } }
        public List<OptionData> options { get { return m_Options.options; } set { m_Options.options = value; RefreshShownValue(); } }
        public DropdownEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        /// <summary>The chosen option's index, clamped to the options; a change shows the caption and raises onValueChanged.</summary>
        public int value {
            get { return m_Value; }
            set { Set(value, true); }
        }

        public void SetValueWithoutNotify(int input) { Set(input, false); }

        private void Set(int input, bool sendCallback) {
            int v = Mathf.Clamp(input, 0, Math.Max(0, options.Count - 1));
            if (m_Value == v && Application.isPlaying) { RefreshShownValue(); return; }
            m_Value = v;
            RefreshShownValue();
            if (sendCallback) m_OnValueChanged.Invoke(m_Value);
        }

        public void RefreshShownValue() {
            OptionData data = m_Value >= 0 && m_Value < options.Count ? options[m_Value] : null;
            if (m_CaptionText != null) m_CaptionText.text = data != null ? data.text ?? string.Empty : string.Empty;
            if (m_CaptionImage != null) m_CaptionImage.sprite = data?.image;
        }

        public void AddOptions(List<OptionData> options) {
            this.options.AddRange(options);
            RefreshShownValue();
        }

        public void AddOptions(List<string> options) {
            this.options.AddRange(options.Select(s => new OptionData(s)));
            RefreshShownValue();
        }

        public void AddOptions(List<Sprite> options) {
            this.options.AddRange(options.Select(s => new OptionData(s)));
            RefreshShownValue();
        }

        public void ClearOptions() {
            options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        public void Show() { }
        public void Hide() { }

        public virtual void OnPointerClick(PointerEventData eventData) { }

        internal override void StandInSetup() {
            base.StandInSetup();
            if (m_CaptionText == null) {
                var go = new GameObject("Label", typeof(RectTransform));
                go.transform.SetParent(transform, false);
                m_CaptionText = go.AddComponent<TextMeshProUGUI>();
            }
        }
    }
}
