/*
 * Greys out a button by giving every child Image a grayscale material and dimming its label.
 * Enabling it again restores the default UI material and the original label colour.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GrayscaleButton : MonoBehaviour
{
    public bool isClipping; 
    public bool interactableInDisabled; //Cho phep button clickable khi o trang thai disable
    Image[] images;
    TextMeshProUGUI text;
    Selectable button;
    Color defaultColor;

    /// <summary>
    /// The images and the label colour are captured once here. Images added after Awake are not
    /// switched, and the colour restored on enable is the one present at Awake.
    /// </summary>
    void Awake()
    {
        images = GetComponentsInChildren<Image>();
        text = transform.GetComponentInChildren<TextMeshProUGUI>();
        if (text != null)
            defaultColor = text.color;
        button = GetComponent<Selectable>();
    }

    public void SetEnableButton(bool enable)
    {
        foreach (var img in images)
        {
            if (enable)
                img.material = !isClipping ? CaldaRenAssets.UIDefaultMaterial : CaldaRenAssets.UIDefaultClipMaterial;
            else
                img.material = CaldaRenAssets.GrayscaleMaterial;
        }

        if(text != null)
            text.color = enable ? defaultColor : new Color32(200, 200, 200, 255);
        button.interactable = interactableInDisabled ? true : enable;
    }

}
