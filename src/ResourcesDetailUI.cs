/*
 * Tabbed resource detail dialog with gold, food, soldier and soldier-equipment pages. Each Show
 * method turns on one toggle, and OnTabChanged reacts to toggle changes. It restyles the toggle,
 * switches each page so only the matching one is on, sets the title and remembers the active page.
 * The remembered page is switched back on or off as the UI becomes active or inactive, and it is
 * forgotten when the UI is removed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ResourcesDetailUI : UIController
{
    public TextMeshProUGUI title;
    public GoldDetailUI tabGold;
    public FoodDetailUI tabFood;
    public SoldierDetailUI tabSoldier;
    public SoldierEquipDetailUI tabSoldierEquip;

    public Toggle toggleGold;
    public Toggle toggleFood;
    public Toggle toggleSoldier;
    public Toggle toggleSoldierEquip;

    DialogAnim dialogAnim;

    /// <summary>
    /// The page chosen by the last selected toggle; OnUIActive and OnUIDeactive switch it.
    /// </summary>
    UIGroup activeGroup;

    public void ShowGold(System.Action onClose)
    {
        ShowTab(toggleGold, onClose);
    }

    public void ShowFood(System.Action onClose)
    {
        ShowTab(toggleFood, onClose);
    }

    public void ShowSoldier(System.Action onClose)
    {
        ShowTab(toggleSoldier, onClose);
    }

    /// <summary>
    /// Handles both selection and deselection: an on toggle gets its highlighted sprite and the
    /// "on" text colour, and an off toggle gets its disabled sprite and the "off" colour.
    /// </summary>
    public void OnTabChanged(Toggle toggle)
    {
        if (toggle.isOn)
        {
            toggle.image.sprite = toggle.spriteState.highlightedSprite;
            // The sprites may differ in size, so the image is resized to the new sprite.
            toggle.image.SetNativeSize();
            toggle.GetComponentInChildren<TextMeshProUGUI>().color = CaldaRenAssets.ColorTabOn;

            // All four pages are switched each time, so turning one on also turns the others off.
            tabGold.Switch(toggle == toggleGold);
            tabFood.Switch(toggle == toggleFood);
            tabSoldier.Switch(toggle == toggleSoldier);
            tabSoldierEquip.Switch(toggle == toggleSoldierEquip);
            if (toggle == toggleGold)
            {// Tab Gold
                title.text = TextData.getClientText(TextEnum.UI_GOLD);
                activeGroup = tabGold;
            }
            else if (toggle == toggleFood)
            {  // Tab Food
                title.text = TextData.getClientText(TextEnum.UI_FOOD);
                activeGroup = tabFood;
            }
            else if (toggle == toggleSoldier)
            {// Tab Soldier
                title.text = TextData.getClientText(TextEnum.UI_SOLDIER);
                activeGroup = tabSoldier;
            }
            else if (toggle == toggleSoldierEquip)
            {// Tab Soldier Equipment
                title.text = TextData.getClientText(TextEnum.UI_SOLDIER_EQUIPMENT);
                activeGroup = tabSoldierEquip;
            }
        }
        else
        {
            toggle.image.sprite = toggle.spriteState.disabledSprite;
            toggle.image.SetNativeSize();
            toggle.GetComponentInChildren<TextMeshProUGUI>().color = CaldaRenAssets.ColorTabOff;
        }
    }

    public void OnTogglePointerEnter(Toggle toggle)
    {
        toggle.GetComponentInChildren<TextMeshProUGUI>().color = CaldaRenAssets.ColorTabOn;
    }

    public void OnTogglePointerExit(Toggle toggle)
    {
        // Restores the colour on hover exit from the toggle's state, undoing the hover colour only
        // when the toggle is off.
        toggle.GetComponentInChildren<TextMeshProUGUI>().color = toggle.isOn ? CaldaRenAssets.ColorTabOn : CaldaRenAssets.ColorTabOff;
    }

    #region MonoBehaviour Lifecycle
    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }

    public override void OnUIActive()
    {
        if (activeGroup != null)
        {
            activeGroup.Switch(true);
        }
    }

    public override void OnUIDeactive()
    {
        activeGroup.Switch(false);
    }

    public override void OnUIRemoved()
    {
        activeGroup = null;
    }
    #endregion

    /// <summary>
    /// Setting isOn to the value it already has raises no change event, so an already-on tab runs
    /// OnTabChanged directly.
    /// </summary>
    void ShowTab(Toggle tab, System.Action onClose)
    {
        dialogAnim.PlayShow(onClose);

        if (tab.isOn)
        {
            OnTabChanged(tab);
        }
        else
        {
            tab.isOn = true;
        }
    }
}
