/*
 * Seal enchant dialog that previews the seal at the next enchant level, its success rate and its
 * material and gold costs. Two extra materials can be opted in through toggles. Refresh reads the
 * table row for the next enchant level and then calls RefreshCost, while the toggle handlers only
 * rerun RefreshCost. Confirm hands the caller the counts of the two optional materials, with zero
 * for any toggle that is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class SealEnchantUI : UIController
{
    public EquipmentCellUI cellFrom;
    public EquipmentCellUI cellTo;
    public Toggle toggleBinhAn;
    public Toggle toggleTinhThiet;
    public TMPro.TextMeshProUGUI costBinhAn;
    public TMPro.TextMeshProUGUI costTinhThiet;
    public TMPro.TextMeshProUGUI costCuongHoaThach;
    public TMPro.TextMeshProUGUI costGold;
    public Image iconBinhAn;
    public Image iconTinhThiet;
    public Image iconCuongHoaThach;
    public TMPro.TextMeshProUGUI successRate;
    public GameObject objEventPromotionBonusRate;

    private DialogAnim dialogAnim;

    System.Action<int, int> _onConfirm;
    Equipment equipment;
    /// <summary>
    /// Refresh treats 0 as no owner and then uses kingdom 0.
    /// </summary>
    int _heroId;

    /// <summary>
    /// Set by RefreshCost only while the matching toggle is on; Confirm sends 0 instead whenever
    /// that toggle is off.
    /// </summary>
    int _numBinhAn;
    int _numTinhThiet;

    public void Show(Equipment equip, int heroId, System.Action<int, int> onConfirm, System.Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        _heroId = heroId;
        this.equipment = equip;
        this._onConfirm = onConfirm;
        Refresh();
    }

    public void Refresh()
    {
        // At enchant level 20 the dialog closes instead of previewing level 21, so the lookups
        // below never ask for a row above 20.
        if (equipment.SealEnchantLevel == 20)
        {
            dialogAnim.Close();
            return;
        }

        int heroKingdod = _heroId != 0 ? HeroInfo.mapInfo[_heroId].Kingdom : 0;
        cellFrom.ShowSeal(equipment, heroKingdod, false);
        ClothesStarInfo starInfo = DataHelper.GetEquipStarInfo(equipment);
        SealQualityInfo sealQualityInfo = SealQualityInfo.mapInfo[equipment.Quality];
        // The target cell shows the same seal at enchant level plus one; the last argument is true
        // only when the owner's kingdom equals the seal's kingdom.
        cellTo.ShowSeal(equipment.EquipmentInfo, starInfo, equipment.Level, equipment.SealEnchantLevel + 1, sealQualityInfo, false, heroKingdod == equipment.SealKingdom);

        SealEnchantInfo enchantInfo = SealEnchantInfo.mapInfo[equipment.SealEnchantLevel + 1];
        successRate.text = string.Format(TextData.getClientText(503), enchantInfo.SuccessPercent);

        var eventPromotionSealEnchant = GameFlow.Instance.ClientModel.Activity.GetEvent<EnchantSealModel>(33);
        // The bonus-rate marker appears only when the activity event with id 33 exists and is
        // active at server time.
        objEventPromotionBonusRate.SetActive(eventPromotionSealEnchant != null && eventPromotionSealEnchant.IsActive(ClientModel.ServerNow));

        RefreshCost();
    }

    public void SelectUseBinhAn()
    {
        RefreshCost();
    }

    public void SelectUseTinhThiet()
    {
        RefreshCost();
    }

    public void Confirm()
    {
        _onConfirm(toggleBinhAn.isOn ? _numBinhAn : 0, toggleTinhThiet.isOn ? _numTinhThiet : 0);
    }

    void RefreshCost()
    {
        int seakEnchantLevelNext = equipment.SealEnchantLevel + 1;
        SealEnchantInfo enchantInfo = SealEnchantInfo.mapInfo[seakEnchantLevelNext];
        ClientModel ClientData = GameFlow.Instance.ClientModel;

        // Binh an
        costBinhAn.transform.parent.gameObject.SetActive(toggleBinhAn.isOn);
        if (toggleBinhAn.isOn)
        {
            _numBinhAn = enchantInfo.NeedBuaBinhAn;
            UIHelper.SetRequireMaterialCount(costBinhAn, _numBinhAn, ClientData.Inventory.GetItemCount(81));
        }

        // Tinh thiet
        costTinhThiet.transform.parent.gameObject.SetActive(toggleTinhThiet.isOn);
        if (toggleTinhThiet.isOn)
        {
            _numTinhThiet = enchantInfo.NeedTinhThiet;
            UIHelper.SetRequireMaterialCount(costTinhThiet, _numTinhThiet, ClientData.Inventory.GetItemCount(82));
        }

        // Cuong hoa
        int numCuongHoaThach = ClientData.Inventory.GetItemCount(80);
        // The base material and the gold below are shown whatever the toggles say.
        UIHelper.SetRequireMaterialCount(costCuongHoaThach, enchantInfo.NeedCuongHoaThach, numCuongHoaThach);

        // Tien vang
        long gold = ClientData.RealGold();
        UIHelper.SetCost(enchantInfo.NeedGold, gold, costGold);
    }

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
        iconBinhAn.sprite = UIHelper.GetItemIcon(81);
        iconTinhThiet.sprite = UIHelper.GetItemIcon(82);
        iconCuongHoaThach.sprite = UIHelper.GetItemIcon(80);
    }
}
