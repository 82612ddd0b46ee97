/*
 * Runs the equipment tab of the inventory: builds a list from the client inventory's equipment,
 * sorts it by the active type filter and feeds it to the grid. The grid's selection callback
 * drives the detail cell. versionInventory caches the inventory version the list was built from;
 * OnSwitch builds once, then refreshes only when the version has changed. Delete, breakdown and
 * expansion each go through a GameFlow network call and call Refresh on success, which re-sorts
 * with the current filter and updates the slot counter.
 */
using System.Collections.Generic;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InventoryTabEquipment : UIGroup 
{
	public TextMeshProUGUI numSlots;
	public GameObject objNone;
	public EquipmentCellUI equipmentCell;

	public Toggle tabAmor;
	public Toggle tabWeapon;
	public Toggle tabHelmet;
	public Toggle tabGloves;
	public Toggle tabBoot;
	public Toggle tabMount;
    public Toggle tabSeal;

    public ToggleGroup toggleGroup;

    public InventoryGridEquipmentUI gridInventory;
	public GameObject objBtnExpand;
    public GameObject btnBreakEquip;

    private List<Equipment> listEquipments;
    private Equipment selectedEquip;
    private HeroAttributes selectedAttributes;
    private int activeFilter;
    /// <summary>
    /// 0 means the list has not been built; Clean resets it so the next activation rebuilds.
    /// </summary>
    private int versionInventory = 0;

    public void ShowItemDetail ()
    {
        ShowDetail(false);
    }
    public void ShowBreakItem ()
    {
        ShowDetail(true);
    }

    public void Clean()
    {
        this.listEquipments = null;
        this.selectedEquip = null;
        this.versionInventory = 0;
        this.gridInventory.Clean();    
    }

    /// <summary>
    /// Asks for confirmation with a single action button. Any action index starts the delete, and
    /// only a successful reply clears the selection, refreshes and closes the dialog.
    /// </summary>
    public void Delete()
    {
        if (selectedEquip != null)
        {
            string msg = string.Format(TextData.getClientText(321), UIHelper.EquipmentNameLvl(selectedEquip.EquipmentInfo, selectedEquip.Quality, selectedEquip.Level));
            GameUI.Instance.ShowMessageAction(TextData.getClientText(102), msg, 
                confirmUI => {
                    confirmUI.SetNameActions(new string[] {TextData.getClientText(306)});
                    confirmUI.SetTypeActions(new MessageActionUI.ButtonType[1]);
                }, (actionUI, idx) => {
                    GameFlow.Instance.NET_DeleteInventory(35, selectedEquip.Id, 1, (success) => {
                        if (success) {
                            // Cleared before Refresh so ShowSelectedEquip hides the detail instead
                            // of showing the removed item.
                            selectedEquip = null;
                            this.Refresh();
                            actionUI.Cancel();
                        }
                    });
                });
        }
    }

    /// <summary>
    /// The price comes from the client model; the dialog closes only after a successful reply, once
    /// Refresh has updated the slot counter and the expand button.
    /// </summary>
    public void ExpandInventory()
    {
        int price = GameFlow.Instance.ClientModel.GetPrice(7);
        string message = TextData.getClientText(172);
        GameUI.Instance.ShowConfirmCash(TextData.getClientText(120), message, price, null, confirmUI => {
            GameFlow.Instance.NET_ExtendInventory(35, price, success => {
                if (success)
                {
                    Refresh();
                    confirmUI.Close();
                }
            }, true);
        });
    }

    public void OnTabChanged(Toggle toggle)
    {
        if (toggle.isOn)
        {
            toggle.image.sprite = toggle.spriteState.highlightedSprite;
            int type = FilterByToggle(toggle);
            // Picking the tab that is already active does no re-sort.
            if (type != activeFilter)
            {
                Sort(type);
                gridInventory.Reload(listEquipments, false, false);
            }
        }
        else
        {
            toggle.image.sprite = toggle.spriteState.disabledSprite;
            // The list falls back to filter 0 only when no toggle in the group is left on; while
            // another toggle is on, its own on event sets the filter.
            if (!toggleGroup.AnyTogglesOn() && activeFilter != 0)
            {
                Sort(0);
                gridInventory.Reload(listEquipments, false, false);
            }
        }
    }

    /// <summary>
    /// Expects selectedEquip to be set. Type 6 opens the seal view with the cached
    /// selectedAttributes; any other type opens the equipment view with freshly read attributes and
    /// passes isTabBreak through to it.
    /// </summary>
    private void ShowDetail(bool isTabBreak)
    {
        if (selectedEquip.EquipmentInfo.Type == 6)
        {
            GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SealViewUI>("UI/SealViewUI", sealUI => {
                sealUI.ShowSeal(selectedEquip, selectedAttributes, null, false, null, () => {
                    GameUI.Instance.ReleaseUI(sealUI, true);
                });
            });
        }
        else
        {
            HeroAttributes attributes = GameFlow.Instance.ClientModel.Inventory.GetEquipAttributes(selectedEquip.Id);
            GameUI.Instance.ShowUIWithOverlayBackgroundAsync<EquipmentViewUI>("UI/EquipmentViewUI", delegate (EquipmentViewUI equipViewUI) {
                equipViewUI.ShowEquipment(selectedEquip, attributes, null, 0, false, null, delegate (Equipment[] listBreak) {
                    // Collects the ids of the non-null, non-empty equipment chosen for breakdown;
                    // a successful reply clears the selection, refreshes and closes the view.
                    List<int> list = new List<int>();
                    for (int i = 0; i < listBreak.Length; i++)
                    {
                        if ((listBreak[i] != null) && !listBreak[i].IsEmpty)
                        {
                            list.Add(listBreak[i].Id);
                        }
                    }
                    GameFlow.Instance.NET_EquipmentBreakdown(list.ToArray(), 0, (success) =>  {
                        if (success) {
                            selectedEquip = null;
                            Refresh();
                            equipViewUI.Close();
                        }
                    });
                }, () =>  {
                    GameUI.Instance.ReleaseUI(equipViewUI, false);
                }, isTabBreak);
            });
        }
    }
	
    private void ShowSelectedEquip(Equipment equip)
    {
        selectedEquip = equip;
        if (equip != null) {
            // selectedAttributes keeps its old value when equip is null.
            selectedAttributes = GameFlow.Instance.ClientModel.Inventory.GetEquipAttributes(equip.Id);
        }
        objNone.SetActive (equip == null);
        this.equipmentCell.gameObject.SetActive(!(equip == null));
        if (equip != null)
        {
            // Type 6 is drawn as a seal and gets no break button.
            btnBreakEquip.SetActive(!(equip.EquipmentInfo.Type == 6));
            if (equip.EquipmentInfo.Type == 6)
            {
                equipmentCell.ShowSeal(equip, 0, false);
            }
            else
            {
                this.equipmentCell.ShowEquipment(equip, 0, false);
            }
        }
    }

    private void Sort(int mode)
    {
        activeFilter = mode;
        DataHelper.SortEquipmentByType(listEquipments, activeFilter);
    }

    /// <summary>
    /// Maps each tab toggle to the filter code handed to DataHelper.SortEquipmentByType; an unknown
    /// toggle gives 0, the same code used when no tab is on.
    /// </summary>
    private int FilterByToggle(Toggle toggle)
    {
        if (toggle == tabAmor)
        {
            return 6;
        }
        if (toggle == tabBoot)
        {
            return 3;
        }
        if (toggle == tabGloves)
        {
            return 4;
        }
        if (toggle == tabHelmet)
        {
            return 7;
        }
        if (toggle == tabWeapon)
        {
            return 5;
        }
        if (toggle == tabMount)
        {
            return 2;
        }
        if (toggle == tabSeal)
        {
            return 1;
        }
        return 0;
    }

    private void Refresh()
    {
        InventoryModel inventoryModel = GameFlow.Instance.ClientModel.Inventory;
        versionInventory = inventoryModel.Version;
        // A new list from the dictionary values, so it has to be sorted again before display.
        this.listEquipments = new List<Equipment>(inventoryModel.Equipments.Dictionary.Values);
        Sort(activeFilter);
        this.gridInventory.Reload(listEquipments, true, false);
        ShowSelectedEquip(selectedEquip);
        UIHelper.SetLimitValue(listEquipments.Count, inventoryModel.EquipmentSize, numSlots);
        // The expand button hides once capacity reaches 200.
        objBtnExpand.SetActive(inventoryModel.EquipmentSize < 200);
    }

    protected override void OnSwitch(bool active)
    {
        if (!active)
        {
            return;
        }
        
        InventoryModel inventoryModel = GameFlow.Instance.ClientModel.Inventory;
        // On first activation, builds the list, resets to filter 0 and turns all tabs off. Because
        // activeFilter is already 0, any off event reaching OnTabChanged causes no extra sort.
        if (this.versionInventory == 0)
        {
            versionInventory = inventoryModel.Version;
            this.listEquipments = new List<Equipment>(inventoryModel.Equipments.Dictionary.Values);
            Sort(0);
            this.gridInventory.Show(listEquipments, new Action<Equipment>(ShowSelectedEquip), null);
            toggleGroup.SetAllTogglesOff();
            ShowSelectedEquip(null);
            UIHelper.SetLimitValue(listEquipments.Count, inventoryModel.EquipmentSize, numSlots);
            objBtnExpand.SetActive(inventoryModel.EquipmentSize < 200);
        }
        else if (this.versionInventory != inventoryModel.Version)
        {
            // Drops a selection whose item has left the inventory, so Refresh does not show it.
            if (selectedEquip != null && !inventoryModel.Equipments.Dictionary.ContainsKey(selectedEquip.Id))
            {
                selectedEquip = null;
            }
            Refresh();
        }
    }
}
