/*
 * Shows a dialog that previews raising an equipment's quality by one step, from its current tier
 * to the next. Show stores the confirm callback and equipment, then Refresh fills in both tiers.
 * The "to" side reads the next tier's QualityInfo row, which gives the new level cap and the
 * required material with its quantity. Confirm only forwards to the caller's callback, so the
 * caller performs the upgrade and can call Refresh again afterwards.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EquipmentEnhanceQualityUI : UIController
{
    private Equipment equip;
    private DialogAnim dialogAnim;

    public Image qualityFrom;
    public Image qualityTo;
    public TextMeshProUGUI levelMaxFrom;
    public TextMeshProUGUI levelMaxTo;
    public EquipmentCellUI cellFrom;
    public EquipmentCellUI cellTo;
    public Image materialIcon;
    public TextMeshProUGUI cost;

    private Action _onConfirm;

    void Awake()
    {
        this.dialogAnim = base.GetComponent<DialogAnim>();
    }

    public void ShowEnhanceQuality(Equipment equipment, Action onConfirm, Action onClose)
    {
        _onConfirm = onConfirm;
        this.dialogAnim.PlayShow(onClose);
        equip = equipment;
        this.Refresh();
    }

    public void Close()
    {
        this.dialogAnim.Close();
    }

    public void Confirm()
    {
        _onConfirm();
    }

    public void Refresh()
    {
        // Quality 5 is treated as the top tier, so the dialog closes itself instead of reading a
        // row at Quality + 1.
        if (equip.Quality >= 5)
        {
            Close();
            return;
        }
        this.qualityFrom.sprite = UIHelper.GetEquipmentQuality(equip.Quality);
        QualityInfo info = QualityInfo.mapInfo[equip.Quality];
        this.levelMaxFrom.text = info.MaxLevel.ToString();

        // From here on, info holds the next tier's row, so the material, cost and preview cell all
        // describe the upgraded state.
        this.qualityTo.sprite = UIHelper.GetEquipmentQuality(equip.Quality + 1);
        info = QualityInfo.mapInfo[equip.Quality + 1];
        this.materialIcon.sprite = UIHelper.GetItemIcon(info.NeedItemId);
        int count = GameFlow.Instance.ClientModel.Inventory.GetItemCount(info.NeedItemId);
        UIHelper.SetRequireMaterialCount(this.cost, info.NeedItemQuantity, count);
        this.levelMaxTo.text = info.MaxLevel.ToString();

        cellFrom.ShowEquipment(equip);
        ClothesStarInfo starInfo = DataHelper.GetEquipStarInfo(equip);
        // The preview cell combines the equipment's current star info and level with the next
        // tier's QualityInfo row.
        cellTo.ShowEquipment(equip.EquipmentInfo, starInfo, equip.Level, info);
    }
}
