/*
 * Dialog for spending gold to level up equipment, either by one level or straight to the current
 * cap. Refresh closes the dialog at the cap; otherwise it stores nextLevel and maxLevel and shows
 * both gold costs next to the player's gold. OnConfirm1 and OnConfirmMax work out the cost again
 * at click time and pass the target level to the callback only when the gold check passes, so
 * Refresh has to run before either is used.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EquipmentUpgradeUI : UIController
{
    private DialogAnim dialogAnim;

    public EquipmentCellUI cellFrom;
    public EquipmentCellUI cellMax;
    public TextMeshProUGUI cost1;
    public TextMeshProUGUI costMax;

    private Action<int> _onUpgrade;
    private Equipment equip;
    private int nextLevel;
    private int maxLevel;

    void Awake()
    {
        this.dialogAnim = base.GetComponent<DialogAnim>();
    }

    public void ShowUpgrade(Equipment equipment, Action<int> onUpgrade, Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        _onUpgrade = onUpgrade;
        this.equip = equipment;
        this.Refresh();
    }

    public void Close()
    {
        this.dialogAnim.Close();
    }

    public void Refresh()
    {
        int levelMax = DataHelper.EquipmentLevelMax(this.equip);
        // Nothing is left to upgrade at the cap, so the dialog closes before reading the level
        // table.
        if (levelMax == equip.Level)
        {
            Close();
            return;
        }

        this.cellFrom.ShowEquipment(equip);

        long cash = GameFlow.Instance.ClientModel.RealGold();
        this.nextLevel = equip.Level + 1;
        // The one-level price is the next level's NeedGold, adjusted by CostGoldUpgradeEquipment
        // using the client model.
        ClothesLevelInfo info = ClothesLevelInfo.mapInfo[this.nextLevel];
        int cost = DataHelper.CostGoldUpgradeEquipment(info.NeedGold,
            GameFlow.Instance.ClientModel);
        UIHelper.SetCost(cost, cash, new TextMeshProUGUI[] { this.cost1 });

        this.maxLevel = levelMax;
        // The price to reach the cap comes from the span between the current level and the cap,
        // run through the same adjustment.
        int levelValue = DataHelper.GoldUpgradeLevelEquipment(equip.Level, this.maxLevel);
        cost = DataHelper.CostGoldUpgradeEquipment(levelValue,
            GameFlow.Instance.ClientModel);
        UIHelper.SetCost(cost, cash, new TextMeshProUGUI[] { this.costMax });

        ClothesStarInfo starInfo = DataHelper.GetEquipStarInfo(equip);
        this.cellMax.ShowEquipment(equip.EquipmentInfo, starInfo, levelMax, QualityInfo.mapInfo[equip.Quality]);
    }

    public void OnConfirm1()
    {
        // The cost is recalculated here rather than reused, so it reflects the gold and model
        // state at the time of the click.
        ClothesLevelInfo info = ClothesLevelInfo.mapInfo[this.nextLevel];
        int cost = DataHelper.CostGoldUpgradeEquipment(info.NeedGold,
            GameFlow.Instance.ClientModel);
        long cash = GameFlow.Instance.ClientModel.RealGold();

        if (!UIHelper.CheckRequireGold(cost, cash))
        {
            return;
        }

        // The callback receives the target level, not a number of steps.
        this._onUpgrade(this.nextLevel);
    }

    public void OnConfirmMax()
    {
        int levelValue = DataHelper.GoldUpgradeLevelEquipment(equip.Level, this.maxLevel);
        int cost = DataHelper.CostGoldUpgradeEquipment(levelValue,
            GameFlow.Instance.ClientModel);
        long cash = GameFlow.Instance.ClientModel.RealGold();

        if (!UIHelper.CheckRequireGold(cost, cash))
        {
            return;
        }

        this._onUpgrade(this.maxLevel);
    }
}
