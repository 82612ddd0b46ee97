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
        TopLeft = 257, Top = 258, TopRight = 260,
        Left = 513, Center = 514, Right = 516,
        BottomLeft = 1025, Bottom = 1026, BottomRight = 1028,
    }

    [Serializable]
    public struct VertexGradient {
        public Color topLeft;
        public Color topRight;
        public Color bottomLeft;
        public Color bottomRight;

        public VertexGradient(Color color0, Color color1, Color color2, Color color3) {
            topLeft = color0;
            topRight = color1;
            bottomLeft = color2;
            bottomRight = color3;
        }
    }

    public struct TMP_LinkInfo {
        internal int linkTextfirstCharacterIndex;
        internal int linkTextLength;
        internal string linkId;

        public string GetLinkID() { return linkId ?? string.Empty; }
    }

    /// <summary>What the text shows once its tags are taken out, and the links in it.</summary>
    public class TMP_TextInfo {
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
        internal string visibleText = string.Empty;

        private static readonly Regex s_Tag = new Regex("<[^<>]*>");
        private static readonly Regex s_LinkOpen = new Regex("^<link=[\"']?([^\"'>]*)[\"']?>$", RegexOptions.IgnoreCase);

        internal static TMP_TextInfo Parse(string text) {
            text = text ?? string.Empty;
            var visible = new StringBuilder();
            var links = new List<TMP_LinkInfo>();
            int linkStart = -1;
            string linkId = null;
            int pos = 0;
            foreach (Match m in s_Tag.Matches(text)) {
                visible.Append(text, pos, m.Index - pos);
                pos = m.Index + m.Length;
                Match open = s_LinkOpen.Match(m.Value);
                if (open.Success) {
                    linkStart = visible.Length;
                    linkId = open.Groups[1].Value;
                } else if (m.Value.Equals("</link>", StringComparison.OrdinalIgnoreCase) && linkId != null) {
                    links.Add(new TMP_LinkInfo { linkTextfirstCharacterIndex = linkStart, linkTextLength = visible.Length - linkStart, linkId = linkId });
                    linkId = null;
                }
            }
            visible.Append(text, pos, text.Length - pos);
            return new TMP_TextInfo { visibleText = visible.ToString(), linkInfo = links.ToArray() };
        }
    }

    /// <summary>Sizes are estimated: characters half the font size wide, lines 1.2 font sizes high.</summary>
    public abstract class TMP_Text : MaskableGraphic {
        [SerializeField] protected string m_text = string.Empty;
        [SerializeField] protected float m_fontSize = 36f;
        [SerializeField] protected TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;
        [SerializeField] protected bool m_enableVertexGradient;
        [SerializeField] protected VertexGradient m_fontColorGradient = new VertexGradient(Color.white, Color.white, Color.white, Color.white);
        [NonSerialized] private TMP_TextInfo m_TextInfo;
        [NonSerialized] private string m_ParsedText;

        public virtual string text {
            get { return m_text; }
            set { m_text = value ?? string.Empty; }
        }

        public TextAlignmentOptions alignment { get { return m_textAlignment; } set { m_textAlignment = value; } }
        public bool enableVertexGradient { get { return m_enableVertexGradient; } set { m_enableVertexGradient = value; } }
        public VertexGradient colorGradient { get { return m_fontColorGradient; } set { m_fontColorGradient = value; } }

        /// <summary>The text's links (tags taken out), brought up to date with the text.</summary>
        public TMP_TextInfo textInfo {
            get {
                // In this stub the link list is rebuilt from the markup on read whenever the text
                // string has been replaced; TextMesh Pro fills textInfo only when it generates the
                // text mesh, for example through ForceMeshUpdate.
                if (m_TextInfo == null || !ReferenceEquals(m_ParsedText, m_text)) {
                    m_TextInfo = TMP_TextInfo.Parse(m_text);
                    m_ParsedText = m_text;
                }
                return m_TextInfo;
            }
        }

        private float CharWidth { get { return m_fontSize * 0.5f; } }
        private float LineHeight { get { return m_fontSize * 1.2f; } }

        /// <summary>Unwrapped size of the text.</summary>
        public Vector2 GetPreferredValues() {
            string[] lines = TMP_TextInfo.Parse(m_text).visibleText.Split('\n');
            return new Vector2(lines.Max(l => l.Length) * CharWidth, lines.Length * LineHeight);
        }

        /// <summary>Size of text wrapped at width.</summary>
        public Vector2 GetPreferredValues(string text, float width, float height) {
            string[] lines = TMP_TextInfo.Parse(text).visibleText.Split('\n');
            float longest = lines.Max(l => l.Length) * CharWidth;
            if (width <= 0f || longest <= width) return new Vector2(longest, lines.Length * LineHeight);
            int perLine = Math.Max(1, (int)(width / CharWidth));
            int count = lines.Sum(l => Math.Max(1, (l.Length + perLine - 1) / perLine));
            return new Vector2(width, count * LineHeight);
        }

        /// <summary>Visible character index at a local point, laid out from the rect's top-left (-1 if none).</summary>
        internal int CharacterAtLocalPoint(Vector2 local) {
            Rect r = rectTransform.rect;
            int perLine = Math.Max(1, (int)(r.width / CharWidth));
            int row = (int)Math.Floor((r.yMax - local.y) / LineHeight);
            int col = (int)Math.Floor((local.x - r.xMin) / CharWidth);
            if (row < 0 || col < 0 || col >= perLine) return -1;
            int index = 0, line = 0;
            foreach (string l in textInfo.visibleText.Split('\n')) {
                int wraps = Math.Max(1, (l.Length + perLine - 1) / perLine);
                for (int w = 0; w < wraps; w++, line++) {
                    int start = w * perLine;
                    if (line == row) return col < Math.Min(perLine, l.Length - start) ? index + start + col : -1;
                }
                index += l.Length + 1;
            }
            return -1;
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public static class TMP_TextUtilities {
        private static Vector2 LocalPoint(RectTransform rt, Vector3 position, Camera camera) {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, position, camera, out Vector2 local);
            return local;
        }

        public static bool IsIntersectingRectTransform(RectTransform rectTransform, Vector3 position, Camera camera) {
            return rectTransform.rect.Contains(LocalPoint(rectTransform, position, camera));
        }

        /// <summary>Index in textInfo.linkInfo of the link under the point, or -1.</summary>
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera) {
            TMP_LinkInfo[] links = text.textInfo.linkInfo;
            int ch = text.CharacterAtLocalPoint(LocalPoint(text.rectTransform, position, camera));
            if (ch < 0) return -1;
            for (int i = 0; i < links.Length; i++) {
                if (ch >= links[i].linkTextfirstCharacterIndex && ch < links[i].linkTextfirstCharacterIndex + links[i].linkTextLength) return i;
            }
            return -1;
        }
    }

    public class TMP_InputField : Selectable, IPointerClickHandler {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] private TMP_Text m_TextComponent;
        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        /// <summary>0 means no limit; a longer text is cut to the limit.</summary>
        public int characterLimit {
            get { return m_CharacterLimit; }
            set {
                m_CharacterLimit = Math.Max(0, value);
                if (m_CharacterLimit > 0 && m_Text.Length > m_CharacterLimit) text = m_Text.Substring(0, m_CharacterLimit);
            }
        }

        /// <summary>A change shows in the text component and raises onValueChanged.</summary>
        public string text {
            get { return m_Text; }
            set {
                value = value ?? string.Empty;
                if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
                if (m_Text == value) return;
                m_Text = value;
                if (m_TextComponent != null) m_TextComponent.text = value;
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        /// <summary>Would open the keyboard: there is none, the host types by setting text.</summary>
        public void ActivateInputField() { }

        public virtual void OnPointerClick(PointerEventData eventData) {
            if (IsActive() && IsInteractable()) ActivateInputField();
        }

        internal override void StandInSetup() {
            base.StandInSetup();
            // A missing text component is replaced here by a new child object named Text that
            // holds a TextMeshProUGUI; TextMesh Pro's input field creates no such child and leaves
            // the reference empty.
            if (m_TextComponent == null) {
                var go = new GameObject("Text", typeof(RectTransform));
                go.transform.SetParent(transform, false);
                m_TextComponent = go.AddComponent<TextMeshProUGUI>();
            }
        }
    }

    public class TMP_Dropdown : Selectable {
        [Serializable]
        public class OptionData {
            [SerializeField] private string m_Text;

            public OptionData() { }
            public OptionData(string text) { m_Text = text; }

            public string text { get { return m_Text; } set { m_Text = value; } }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] private TMP_Text m_CaptionText;
        [SerializeField] private int m_Value;
        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

        public TMP_Text captionText { get { return m_CaptionText; } set { m_CaptionText = value; RefreshShownValue(); } }
        public List<OptionData> options { get { return m_Options; } set { m_Options = value; RefreshShownValue(); } }
        public DropdownEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        /// <summary>The chosen option's index, clamped to the options; a change shows in the caption and raises onValueChanged.</summary>
        public int value {
            get { return m_Value; }
            set {
                int v = Mathf.Clamp(value, 0, Math.Max(0, m_Options.Count - 1));
                if (m_Value == v) return;
                m_Value = v;
                RefreshShownValue();
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        private void RefreshShownValue() {
            if (m_CaptionText == null) return;
            m_CaptionText.text = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value].text ?? string.Empty : string.Empty;
        }

        public void AddOptions(List<string> options) {
            m_Options.AddRange(options.Select(s => new OptionData(s)));
            RefreshShownValue();
        }

        public void ClearOptions() {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        internal override void StandInSetup() {
            base.StandInSetup();
            // A missing caption likewise gets a new child Label here, which TextMesh Pro's
            // dropdown never creates.
            if (m_CaptionText == null) {
                var go = new GameObject("Label", typeof(RectTransform));
                go.transform.SetParent(transform, false);
                m_CaptionText = go.AddComponent<TextMeshProUGUI>();
            }
        }
    }
}
