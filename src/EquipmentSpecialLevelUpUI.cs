/*
 * Dialog for raising an equipment's special level, which is capped at 10. It shows the current
 * stats and level, and below the cap it also shows the next level's stats and the cost in item 70
 * against the inventory count. The next-level stat values come from the caller, both in Show and
 * in later Refresh calls. LevelUp blocks at the cap and otherwise only runs the caller's callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EquipmentSpecialLevelUpUI : UIController
{
    private DialogAnim dialogAnim;

    public TextMeshProUGUI materialsCost;
    public Image materialImage;
    public TextMeshProUGUI prevLevel;
    public PerHeroEquipView beforeStat;
    public GameObject objGroupBefore;
    public TextMeshProUGUI nextLevel;
    public PerHeroEquipView afterStat;
    public GameObject objGroupAfter;
    public GameObject objNextMax;

    private Equipment equipment;
    private HeroAttributes attributes;
    private int _heroId;

    private Action _onLevelUp;

    void Awake()
    {
        this.dialogAnim = base.GetComponent<DialogAnim>();
        materialImage.sprite = UIHelper.GetItemIcon(70);
    }

    public void Show(Equipment equip, HeroAttributes attr, int ownerId, int nextWithHeroValue, int nextWithoutHeroValue, Action onLevelUp, Action onClose)
    {
        this._onLevelUp = onLevelUp;
        dialogAnim.PlayShow(onClose);
        equipment = equip;
        attributes = attr;
        _heroId = ownerId;
        Refresh(nextWithHeroValue, nextWithoutHeroValue);
    }

    public void LevelUp()
    {
        // At level 10 a message is shown instead of calling the callback, matching the cap used in
        // Refresh.
        if (equipment.PerLevel == 10)
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(89), TextData.getClientText(385));
            return;
        }
        this._onLevelUp();
    }

    public void Refresh(int nextWithHeroValue, int nextWithoutHeroValue)
    {
        // The before and after stat groups only make sense once a hero is bound to the equipment,
        // which is when PerHeroId is above 0.
        this.objGroupBefore.SetActive(equipment.PerHeroId > 0);
        this.objGroupAfter.SetActive(equipment.PerHeroId > 0);
        if (equipment.PerHeroId > 0)
        {
            beforeStat.Show(equipment, attributes.PerEffectWithHero, attributes.PerEffectWithoutHero, _heroId);
        }

        prevLevel.text = string.Format("{0}: {1}", TextData.getClientText(376).ToUpper(), equipment.PerLevel);

        // At the cap, the max marker replaces the next-level stats and the cost row.
        this.objNextMax.SetActive(equipment.PerLevel >= 10);
        this.afterStat.gameObject.SetActive(equipment.PerLevel < 10);
        this.materialsCost.transform.parent.gameObject.SetActive(equipment.PerLevel < 10);
        if (equipment.PerLevel < 10)
        {
            if (equipment.PerHeroId > 0)
            {
                afterStat.Show(equipment, nextWithHeroValue, nextWithoutHeroValue, _heroId);
            }

            nextLevel.text = string.Format("{0}: {1}", TextData.getClientText(376).ToUpper(), equipment.PerLevel + 1);
            // The cost is read from the row for the next level, so level 3 uses the row for level
            // 4.
            DacCheLevelInfo info = DacCheLevelInfo.mapInfo[equipment.PerLevel + 1];
            int count = GameFlow.Instance.ClientModel.Inventory.GetItemCount(70);
            UIHelper.SetCost(info.NeedTinhSa, count, new TextMeshProUGUI[] { materialsCost });
        }
    }
}
