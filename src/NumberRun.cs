/*
 * Shows an integer as one TextMeshPro element per digit inside a layout group. It clones the first
 * element when more digits are needed and hides extra elements. SetValue either jumps to the new
 * value or, when run is set and the value rises, counts up one step every 0.1 seconds in a
 * coroutine. It runs in edit mode too, and Awake draws the serialized Value once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[ExecuteInEditMode]
public class NumberRun : MonoBehaviour
{
    public HorizontalLayoutGroup layoutGroup;
    public List<TextMeshProUGUI> elements;

    public int Value;
    /// <summary>
    /// Starts at -1 so that Awake redraws unless Value is also -1.
    /// </summary>
    private int currentValue = -1;

    public void SetValue(int value, bool run)
    {
        if (Value != value)
        {
            Value = value;
            RefreshNumber(run);
        }
    }

    private void RefreshNumber(bool run)
    {
        if (currentValue != Value)
        {
            if (run)
            {
                // Only increases animate; a drop such as 50 to 20 redraws at once.
                if (currentValue < Value)
                {
                    StartCoroutine(PlayRunning());
                    return;
                }
            }
            currentValue = Value;
            RefreshText();
        }
    }

    IEnumerator PlayRunning()
    {
        var delta = (Value <= currentValue) ? -1 : 1;
        while (currentValue != Value)
        {
            currentValue += delta;
            RefreshText();
            // Each step waits 0.1 s, so 10 to 15 takes about half a second.
            yield return new WaitForSeconds(0.1f);
        }
        currentValue = Value;
    }

    void RefreshText()
    {
        string text = currentValue.ToString();
        int size = text.Length;
        // Loops over the larger of the digit count and the element count, and elements[0] must
        // exist as the template.
        int maxSize = Mathf.Max(size, elements.Count);
        for (int i = 0; i < maxSize; i++)
        {
            if (i == elements.Count)
            {
                // A clone is added when the digit index reaches the end of the list, so 3 elements
                // and the value 1234 gain a fourth.
                var element = Instantiate<TextMeshProUGUI>(elements[0]);
                element.transform.SetParent(elements[0].transform.parent, false);
                elements.Add(element);
            }
            if (i >= size && i < elements.Count)
            {
                elements[i].gameObject.SetActive(false);
            }
        }
        for (var i = 0; i < size; i++)
        {
            elements[i].gameObject.SetActive(true);
            elements[i].text = text[i].ToString();
        }
    }

    void Awake()
    {
        RefreshNumber(false);
    }
}
