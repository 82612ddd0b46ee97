/*
 * Upgrade confirmation for a building. It shows the current and next level with their effects, the
 * gold, food and item costs against what the player owns, the build time and the cash price. Costs
 * and time are written to two label sets, and each cost row is hidden when its amount is zero. The
 * upgrade controls appear only when the HQ level meets the requirement; otherwise the requirement
 * text shows. Confirm reports the cash price or 0 through the caller's callback.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utility;

public class BuildingUpradeUI : UIController
{
    // Inspector params
    public TextMeshProUGUI nameFrom;
    public TextMeshProUGUI effectFrom;
    public TextMeshProUGUI nameTo;
    public TextMeshProUGUI effectTo;
    public GameObject objUpgrade;
    public TextMeshProUGUI timer;
    public TextMeshProUGUI goldCost;
    public TextMeshProUGUI foodCost;
    public TextMeshProUGUI itemCost;
    public Image itemIcon;
    public TextMeshProUGUI cashCost;
    public TextMeshProUGUI requirement;

    public TextMeshProUGUI timer2;
    public TextMeshProUGUI goldCost2;
    public TextMeshProUGUI foodCost2;
    public TextMeshProUGUI itemCost2;
    public Image itemIcon2;

    // data
    public CastleModel CastleData
    {
        get;
        private set;
    }

    // member
    protected System.Action<int> _onConfirm;
    protected DialogAnim dialogAnim;
    protected int upgradeCash;
    
    // method
    public void Show(CastleModel castle, int level, int currentEffect, int nextEffect, 
                    int costGold, int costFood, int hoacuong, int cash, int buildTime, int hqLevel,
                    int requireHqLevel, Action<int> onConfirm, System.Action onClose)
    {
        CastleData = castle;

        _onConfirm = onConfirm;     
        dialogAnim.PlayShow(onClose);
        
        // These labels use their design-time text as the format template, which is replaced by the
        // result.
        nameFrom.text = string.Format(nameFrom.text, level);
        effectFrom.text = string.Format(effectFrom.text, StringHelper.FormatNumber(currentEffect));
        nameTo.text = string.Format(nameTo.text, level + 1);
        effectTo.text = string.Format(effectTo.text, StringHelper.FormatNumber(nextEffect));

        goldCost2.transform.parent.gameObject.SetActive(costGold > 0);
        goldCost.transform.parent.gameObject.SetActive(costGold > 0);
        if (costGold > 0)
        {
            long totalOwer = GameFlow.Instance.ClientModel.RealGold();
            UIHelper.SetCost(costGold,totalOwer, goldCost, goldCost2);            
        }

        foodCost2.transform.parent.gameObject.SetActive(costFood > 0);
        foodCost.transform.parent.gameObject.SetActive(costFood > 0);
        if (costFood > 0)
        {
            long totalOwer = GameFlow.Instance.ClientModel.RealFood();
            UIHelper.SetCost(costFood, totalOwer, foodCost, foodCost2);
        }

        itemCost.transform.parent.gameObject.SetActive(hoacuong > 0);
        itemCost2.transform.parent.gameObject.SetActive(hoacuong > 0);
        if (hoacuong > 0)
        {
            // The item cost always refers to item id 1, for both the icon and the owned count.
            this.itemIcon2.sprite = this.itemIcon.sprite = UIHelper.GetItemIcon(1);
            int totalOwer = GameFlow.Instance.ClientModel.Inventory.GetItemCount(1);
            UIHelper.SetCost(hoacuong,totalOwer, itemCost, itemCost2);
        }

        this.cashCost.text = StringHelper.FormatNumber(cash);
        this.timer.text = this.timer2.text = UIHelper.RunningTimer(buildTime);

        // The requirement is also met at an equal level: HQ 5 with requirement 5 shows the upgrade
        // controls.
        bool atLevel = hqLevel >= requireHqLevel;
        this.objUpgrade.SetActive(atLevel);
        requirement.gameObject.SetActive(!atLevel);
        requirement.text = string.Format(requirement.text, requireHqLevel);
        // Kept for Confirm, which needs the price after Show returns.
        upgradeCash = cash;
    }

    public void Confirm(bool cash)
    {
        // Confirm(true) sends the stored cash price, e.g. 50; Confirm(false) sends 0.
        _onConfirm(cash ? upgradeCash: 0);
    }
    
    public void Close()
    {
        dialogAnim.Close();
    }

    // unity message
    private void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
}
