/*
 * Runs the gem tab: shows InventoryGridGemUI with no attached gem and five slots per row, keeps
 * the selected gem id, and offers level-up, delete and expansion. Tab toggles map to gem types and
 * go straight to the grid's SelectFilter, which re-sorts there. versionInventory records the
 * inventory version last shown; OnSwitch sets up once and afterwards refreshes only when the
 * version has changed.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InventoryTabGem : UIGroup
{
	public TextMeshProUGUI numSlots;
	public GameObject objContent;
	public GemCellUI gemCell;
	public GameObject objUpgrade;
	public GameObject objMaxNotify;

    public Toggle[] tabToggles;
    public ToggleGroup toggleGroup;

	public InventoryGridGemUI gridInventory;
	public GameObject objBtnExpand;

    private int selectedGemId;
    /// <summary>
    /// 0 means the tab has not been shown yet; Clean resets it along with the grid's lists.
    /// </summary>
    private int versionInventory = 0;
	
    public void Clean()
    {
        this.versionInventory = 0;
        this.gridInventory.Clean();
    }

    public void LevelUp()
    {
        // The count is read once, when the dialog opens, while selectedGemId is read again when
        // the player confirms.
        int count = GameFlow.Instance.ClientModel.Inventory.GetGemCount(selectedGemId);
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<LevelUpGemUI>("UI/LevelUpGemUI", delegate (LevelUpGemUI levelupUI) {
            levelupUI.Show(selectedGemId, count, delegate (int quanlity) {
                GameFlow.Instance.NET_LevelUpGem(selectedGemId, quanlity, 0, 0, (success) => {
                    if (success) {
                        Refresh();
                        levelupUI.Close();
                    }});
            }, delegate {
                GameUI.Instance.ReleaseUI(levelupUI, true);
            });
        });
    }

    public void Delete()
    {
        // Runs only with a gem selected; on success the selection is cleared and Refresh redraws
        // the grid and the counter.
        if (selectedGemId > 0)
        {
            int count = GameFlow.Instance.ClientModel.Inventory.GetGemCount(selectedGemId);
            string msg = string.Format(TextData.getClientText(322), GemInfo.mapInfo[selectedGemId].Name);
            GameUI.Instance.ShowUIWithOverlayBackgroundAsync<InventoryDeleteMultiUI>("UI/InventoryDeleteMultiUI", delegate (InventoryDeleteMultiUI deleteMultiUI) {
                deleteMultiUI.Show(TextData.getClientText(323), msg, count, delegate (int quanlity) {
                    GameFlow.Instance.NET_DeleteInventory(37, selectedGemId, quanlity, (success) => {
                        if (success) {
                            selectedGemId = 0;
                            Refresh();
                            deleteMultiUI.Close();
                        }});
                }, delegate {
                    GameUI.Instance.ReleaseUI(deleteMultiUI, true);
                });
            });
        }
    }
	
    public void ExpandInventory()
    {
        int price = GameFlow.Instance.ClientModel.GetPrice(7);
        string message = TextData.getClientText(173);
        GameUI.Instance.ShowConfirmCash(TextData.getClientText(120), message, price, null, confirmUI => {
			GameFlow.Instance.NET_ExtendInventory(37, price, success => {
                if (success)
                {
                    Refresh();
                    confirmUI.Close();
                }
			}, true);
		});
	}

    /// <summary>
    /// Unlike the equipment tab, every on event is forwarded; SelectFilter itself skips a filter
    /// that is already active.
    /// </summary>
    public void OnTabChanged(Toggle toggle)
    {
        if (toggle.isOn)
        {
            toggle.image.sprite = toggle.spriteState.highlightedSprite;
            int type = this.FilterByToggle(toggle);
			this.gridInventory.SelectFilter(type);
        }
        else
        {
            toggle.image.sprite = toggle.spriteState.disabledSprite;
            if (!toggleGroup.AnyTogglesOn())
            {
                this.gridInventory.SelectFilter(0);
            }
        }
    }

    private void ShowSelectedGem(int gemId)
    {
        // An id of 0 or below, or a gem no longer owned, gives count 0, which hides the detail and
        // clears selectedGemId.
        int count = (gemId <= 0) ? 0 : GameFlow.Instance.ClientModel.Inventory.GetGemCount(gemId);

        objContent.SetActive(count > 0);
        if (count > 0)
        {
            this.gemCell.ShowGem(gemId, count);
        }

        selectedGemId = (count <= 0) ? 0 : gemId;
        // The upgrade button and max notice are only updated while a gem is selected: UpgradeTo
        // above 0 shows the button, and 0 shows the notice.
        if (selectedGemId > 0)
        {
            GemInfo info = GemInfo.mapInfo[selectedGemId];
            objUpgrade.SetActive(info.UpgradeTo > 0);
            objMaxNotify.SetActive(info.UpgradeTo == 0);
        }
    }

    /// <summary>
    /// Returns the toggle's position plus one, so the first tab is filter 1 and 0 stays free for no
    /// tab; the grid compares this with GemInfo.Type.
    /// </summary>
    private int FilterByToggle(Toggle toggle)
    {
        for (int i = 0; i < tabToggles.Length; i++)
        {
            if (toggle == tabToggles[i])
            {
                return i + 1;
            }
        }

        return 0;
    }

    private void Refresh()
    {
        InventoryModel inventoryModel = GameFlow.Instance.ClientModel.Inventory;
        versionInventory = inventoryModel.Version;
        // Reload(true) keeps the current filter; showing the selection again afterwards clears it
        // if its count dropped to 0.
        this.gridInventory.Reload(true);
        ShowSelectedGem(selectedGemId);
        // Used slots come from NumGemSlots, not from the number of listed gems.
        UIHelper.SetLimitValue(inventoryModel.NumGemSlots(), inventoryModel.GemSize, numSlots);
        objBtnExpand.SetActive(inventoryModel.GemSize < 200);
    }

    protected override void OnSwitch(bool active)
    {
        if (!active)
        {
            return;
        }
        InventoryModel inventoryModel = GameFlow.Instance.ClientModel.Inventory;
        if (this.versionInventory == 0)
        {
            versionInventory = inventoryModel.Version;
            // gemId 0 means no attached gem, so the grid has no -1 placeholder and no upgrade
            // button.
            this.gridInventory.Show(0, 5, new Action<int>(ShowSelectedGem), null, null);
            this.ShowSelectedGem(0);
            toggleGroup.SetAllTogglesOff();
            UIHelper.SetLimitValue(inventoryModel.NumGemSlots(), inventoryModel.GemSize, numSlots);
            objBtnExpand.SetActive(inventoryModel.GemSize < 200);
        }
        else if (this.versionInventory != GameFlow.Instance.ClientModel.Inventory.Version)
        {
            Refresh();
        }
    }
}
