/*
 * Read-only dialog for an equipment set. It shows the set name in upper case and, for each quality
 * from 1 to 5, the set effect text next to that quality's icon.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class EquipmentQualityInfoUI : UIController
{
    private DialogAnim dialogAnim;
    public TextMeshProUGUI setName;
    public TextMeshProUGUI[] setEffects;
    public Image[] qualityIcons;

    void Awake()
    {
        this.dialogAnim = base.GetComponent<DialogAnim>();
    }

    public void ShowInfo(int setId, Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        ClothesKindInfo info = ClothesKindInfo.mapInfo[setId];
        setName.text = info.Name.ToUpper();
        // Quality i goes into array slot i - 1, so both arrays need at least five entries.
        for (int i = 1; i <= 5; ++i)
        {
            setEffects[i - 1].text = UIHelper.SetEquipmentEffectInfo(setId, i);
            qualityIcons[i - 1].sprite = UIHelper.GetEquipmentQuality(i);
        }
    }
}
