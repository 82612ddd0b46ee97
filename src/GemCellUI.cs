/*
 * Fills one gem entry: icon, name and effect text come from UIHelper lookups by gem id, and the
 * count is formatted into the quantity label. SetQuanlity rewrites only that count.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Utility;

public class GemCellUI : MonoBehaviour
{
    public Image gemIcon;
    public TextMeshProUGUI gemName;
    public TextMeshProUGUI quanlity;
    public TextMeshProUGUI gemEffect;
    public TextMeshProUGUI effectValue;

    public void ShowGem(int gemId, int count)
    {
        this.gemIcon.sprite = UIHelper.GetGemIcon(gemId);
        UIHelper.SetGemName(gemId, gemName);

        this.quanlity.text = StringHelper.FormatNumberDecimal(count);

        UIHelper.SetGemEffectInfo(gemId, this.gemEffect, this.effectValue);
    }

    public void SetQuanlity(int count)
    {
        this.quanlity.text = StringHelper.FormatNumberDecimal(count);
    }
}
