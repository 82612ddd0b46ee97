/*
 * Dialog that previews raising an equipment's star by one, paid for with item 6. Refresh reads the
 * star info for Star + 1 and compares its material need with the inventory count. It shows the
 * current cell beside a preview built from the next star info with the same quality row, and
 * Confirm only forwards to the caller.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EquipmentUpgradeStarUI : UIController
{
    public EquipmentCellUI cellFrom;
    public EquipmentCellUI cellTo;
    public Image materialIcon;
    public TextMeshProUGUI cost;

    private Equipment equip;
    private DialogAnim dialogAnim;

    private Action _onConfirm;

    void Awake()
    {
        this.dialogAnim = base.GetComponent<DialogAnim>();
        materialIcon.sprite = UIHelper.GetItemIcon(6);
    }

    public void ShowUpgradeStar(Equipment equipment, Action onConfirm, Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        this.equip = equipment;
        this._onConfirm = onConfirm;
        this.Refresh();
    }

    public void Close()
    {
        this.dialogAnim.Close();
    }

    public void Confirm()
    {
        this._onConfirm();
    }

    public void Refresh()
    {
        // Star 5 is the top, so the dialog closes instead of looking up star 6.
        if (equip.Star >= 5)
        {
            Close();
            return;
        }

        ClothesStarInfo starInfo = DataHelper.GetEquipStarInfo(equip.EquipmentInfo, equip.Star + 1);
        int count = GameFlow.Instance.ClientModel.Inventory.GetItemCount(6);
        UIHelper.SetRequireMaterialCount(this.cost, starInfo.NeedHacThach, count);

        QualityInfo info = QualityInfo.mapInfo[equip.Quality];
        this.cellFrom.ShowEquipment(equip, 0, true);
        // The preview keeps the current level and quality and changes only the star info.
        this.cellTo.ShowEquipment(equip.EquipmentInfo, starInfo, equip.Level, info, true);
    }
}
