/*
 * Seal quality upgrade dialog that shows the current and next quality with each one's maximum
 * level. It also shows the cost in item 79 and gold, and a preview of the seal at the next
 * quality. Confirm only runs the caller's callback, and closing is left to Close or to Refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class SealUpgradeQualityUI : UIController
{
    public EquipmentCellUI cellFrom;
    public Image qualityFrom;
    public TMPro.TextMeshProUGUI maxLevelFrom;
    public EquipmentCellUI cellTo;
    public Image qualityTo;
    public TMPro.TextMeshProUGUI maxLevelTo;
    public Image anthachItem;

    public TMPro.TextMeshProUGUI textCostAnThach;
    public TMPro.TextMeshProUGUI textCostGold;

    private DialogAnim dialogAnim;

    System.Action _onConfirm;
    Equipment equip;

    public void Show(Equipment equipment, System.Action onConfirm, System.Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        this.equip = equipment;
        this._onConfirm = onConfirm;
        Refresh();
    }

    public void Confirm()
    {
        _onConfirm();
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    public void Refresh()
    {
        // At Mythic quality or above the dialog closes instead of previewing a higher quality.
        if (equip.Quality >= (int)EquipmentQuality.Mythic)
        {
            Close();
            return;
        }

        qualityFrom.sprite = UIHelper.GetEquipmentQuality(equip.Quality);
        SealQualityInfo sealQualityInfo = SealQualityInfo.mapInfo[equip.Quality];
        maxLevelFrom.text = sealQualityInfo.MaxLevel.ToString();

        qualityTo.sprite = UIHelper.GetEquipmentQuality(equip.Quality + 1);
        // From here sealQualityInfo holds the next quality's row, so the material count, the gold
        // and the preview below all come from the target quality.
        sealQualityInfo = SealQualityInfo.mapInfo[equip.Quality + 1];
        maxLevelTo.text = sealQualityInfo.MaxLevel.ToString();

        anthachItem.sprite = UIHelper.GetItemIcon(79);
        ClientModel ClientData = GameFlow.Instance.ClientModel;
        int numAnThach = ClientData.Inventory.GetItemCount(79);
        UIHelper.SetRequireMaterialCount(textCostAnThach, sealQualityInfo.NeedAnThach, numAnThach);

        long goldNow = ClientData.RealGold();
        UIHelper.SetCost(sealQualityInfo.NeedGold, goldNow, textCostGold);

        // Both cells are drawn with kingdom 0 and no kingdom match, whoever owns the seal.
        cellFrom.ShowSeal(equip, 0, false);
        ClothesStarInfo starInfo = DataHelper.GetEquipStarInfo(equip);
        cellTo.ShowSeal(equip.EquipmentInfo, starInfo, equip.Level, equip.SealEnchantLevel, sealQualityInfo, false, false);
    }

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
}
