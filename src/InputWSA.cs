/*
 * A clickable TextMeshPro label stands in for a text field. Clicking it marks it as the single
 * static current input, and a later static InputEnd call writes the finished text back and can
 * fire submit. Setting value redraws the label, showing the placeholder when empty and asterisks
 * for passwords, and raises onValueChanged only when the text differs. For one second after a
 * submit, clicks do not open an input. interactable toggles raycastTarget on the Image and the
 * child label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using TMPro;

public class InputWSA : MonoBehaviour
{
    /// <summary>
    /// At most one instance is open at a time, and InputEnd writes into whichever instance
    /// InputOpen last set.
    /// </summary>
    static InputWSA currentInput = null;
    /// <summary>
    /// Time.time of the last submit. For example, a submit at 10.2 makes InputOpen ignore clicks
    /// until 11.2.
    /// </summary>
    static float lastSubmitInput = 0;

    [Serializable]
    public class OnChangeEvent : UnityEngine.Events.UnityEvent<string> { }
    [Serializable]
    public class OnSubmitEvent : UnityEngine.Events.UnityEvent<string> { }

    /// <summary>
    /// Does nothing when no input is open. The value setter fires onValueChanged before the submit
    /// event, and currentInput is cleared either way so a later click can reopen.
    /// </summary>
    public static void InputEnd(string text, bool submit)
    {
        if (currentInput != null)
        {
            currentInput.value = text;
            if (submit)
            {
                if (currentInput.m_OnSubmit != null)
                    currentInput.m_OnSubmit.Invoke(currentInput.value);
                // The submit time is recorded even when no submit listener exists, so the
                // one-second click block still applies.
                lastSubmitInput = Time.time;
            }
            currentInput = null;
        }
    }

    public bool IsPassword;

    private string mValue = string.Empty;

    [SerializeField]
    private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

    [SerializeField]
    private OnSubmitEvent m_OnSubmit = new OnSubmitEvent();

    public OnChangeEvent onValueChanged
    {
        get { return m_OnValueChanged; }
        set { SetPropertyUtility.SetClass(ref m_OnValueChanged, value); }
    }

    public string placeHolderText;
    public Color placeholderColor;
    public Color textColor;

    public string value
    {
        get { return mValue; }
        set
        {
            // Equal text skips both the label redraw and the change event.
            if (mValue != value)
            {
                mValue = value;
                UpdateValue();
                SendOnValueChanged();
            }
        }
    }

    public string text
    {
        get { return value; }
        set { this.value = value; }
    }

    public bool interactable
    {
        // True if either the Image or the child label accepts raycasts.
        get
        {
            var img = GetComponent<Image>();
            if (img != null && img.raycastTarget)
                return true;
            if (internalLabel == null)
                internalLabel = GetComponentInChildren<TextMeshProUGUI>();
            if (internalLabel != null && internalLabel.raycastTarget)
                return true;
            return false;
        }
        set
        {
            var img = GetComponent<Image>();
            if (img != null)
                img.raycastTarget = value;
            if (internalLabel == null)
                internalLabel = GetComponentInChildren<TextMeshProUGUI>();
            if (internalLabel != null)
                internalLabel.raycastTarget = value;
        }
    }

    private void SendOnValueChanged()
    {
        if (onValueChanged != null)
            onValueChanged.Invoke(text);
    }

    private TextMeshProUGUI internalLabel;

    private void InputOpen()
    {
        // A second click on the already open input is ignored, as is any click within one second
        // of a submit.
        if (currentInput == this || Time.time < lastSubmitInput + 1)
            return;
        currentInput = this;
    }

    void Start()
    {
        UpdateValue();
        // The EventTrigger is added at runtime so that a pointer click on this object calls
        // InputOpen.
        var pointerClick = new EventTrigger.Entry();
        pointerClick.eventID = EventTriggerType.PointerClick;
        pointerClick.callback.AddListener((eventData) => { InputOpen(); });
        var trigger = gameObject.AddComponent<EventTrigger>();
        trigger.triggers.Add(pointerClick);
    }
    void UpdateValue()
    {
        // The label is found lazily and cached, and UpdateValue relies on a TextMeshProUGUI child
        // existing.
        if (internalLabel == null)
            internalLabel = GetComponentInChildren<TextMeshProUGUI>();
        if (string.IsNullOrEmpty(mValue))
        {
            internalLabel.text = placeHolderText;
            internalLabel.color = placeholderColor;
        }
        else
        {
            // Password masking keeps the length, so "abc" shows as "***".
            internalLabel.text = IsPassword ? new string('*', mValue.Length) : mValue;
            internalLabel.color = textColor;
        }
    }
}
