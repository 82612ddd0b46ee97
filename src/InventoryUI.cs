using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Inventory dialog with three tabs: equipment and gems through their tab groups, items through
/// the item grid with the detail of the selected item.
/// </summary>
public class InventoryUI : UIController
{
    public Toggle toggleEquipment;
    public Toggle toggleGem;
    public Toggle toggleItem;

    public InventoryTabEquipment tabEquipment;
    public InventoryTabGem tabGem;
    public InventoryGridItemUI gridItem;

    public GameObject objItemDetail;
    public InventoryItemCell itemCell;
    public TextMeshProUGUI itemName;
    public TextMeshProUGUI itemDescription;

    private UIGroup activeGroup;
    private int versionItems = 0;
    private DialogAnim dialogAnim;

    public void ShowInventory(Action onClose)
    {
        dialogAnim.ShowInstantlyAndHideNoAnim(onClose);

        // Always opens on the equipment tab. A toggle already on fires no change event, so the
        // tab is switched directly; switching it twice leaves it as it is.
        toggleEquipment.isOn = true;
        OnTabChanged(toggleEquipment);
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    public void OnTabChanged(Toggle toggle)
    {
        // Called for both the toggle turning off and the one turning on; only "on" switches.
        if (!toggle.isOn)
        {
            return;
        }
        tabEquipment.Switch(toggle == toggleEquipment);
        tabGem.Switch(toggle == toggleGem);
        gridItem.gameObject.SetActive(toggle == toggleItem);

        if (toggle == toggleEquipment)
        {
            activeGroup = tabEquipment;
        }
        else if (toggle == toggleGem)
        {
            activeGroup = tabGem;
        }
        else
        {
            activeGroup = null;
            ShowItems();
        }
    }

    public override void OnUIActive()
    {
        if (activeGroup != null)
        {
            activeGroup.Switch(true);
        }
        else if (toggleItem.isOn)
        {
            ShowItems();
        }
    }

    public override void OnUIDeactive()
    {
        if (activeGroup != null)
        {
            activeGroup.Switch(false);
        }
    }

    public override void OnUIRemoved()
    {
        tabEquipment.Clean();
        tabGem.Clean();
        gridItem.Clean();
        activeGroup = null;
        versionItems = 0;
    }

    /// <summary>
    /// Like the other tabs, version 0 means the grid is not built yet; other values are compared
    /// with the model to skip needless reloads.
    /// </summary>
    private void ShowItems()
    {
        InventoryModel inventoryModel = GameFlow.Instance.ClientModel.Inventory;
        if (versionItems == 0)
        {
            versionItems = inventoryModel.Version;
            gridItem.Show(ShowSelectedItem, null);
            ShowSelectedItem(0);
        }
        else if (versionItems != inventoryModel.Version)
        {
            versionItems = inventoryModel.Version;
            gridItem.Reload(true);
            objItemDetail.SetActive(false);
        }
    }

    private void ShowSelectedItem(int itemId)
    {
        objItemDetail.SetActive(itemId > 0);
        if (itemId > 0)
        {
            ItemInfo info = ItemInfo.mapInfo[itemId];
            itemCell.ShowItem(itemId, GameFlow.Instance.ClientModel.Inventory.GetItemCount(itemId));
            itemName.text = info.Name;
            itemDescription.text = info.Description;
        }
    }

    private void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
}
