using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Equipment detail dialog: shows an equipment's detail, with upgrade and break tabs when allowed

public class EquipmentViewUI : UIController {
    public GameObject groupToggle;              // container of the upgrade and break tabs
    public     Toggle tabUpgrade;               //      tab 1
    public     Toggle tabBreak;                 //      tab 2
    public EquipmentDetailUI equipDetail;       // detail panel
    public EquipmentBreakUI equipBreak;         // break panel

    Equipment equipment;
    int _heroId;
    DialogAnim dialogAnim;
    UIGroup activeGroup;
    Action<Equipment[]> _onBreak;               // callback for breaking equipment


    /// <summary>
    /// Shows an equipment in the detail panel; tabs are shown and notified only when the view is
    /// editable and the equipment is not worn (heroId 0). The stored equipment and break callback
    /// are read later when the break tab turns on.
    /// </summary>
    public void ShowEquipment(Equipment equip, HeroAttributes attributes, List<Equipment> set, int heroId, bool viewOnly, Action<int> onReplace, Action<Equipment[]> onBreak, Action onClose, bool isBreak = false) {
        // isBreak selects the break tab instead of the upgrade tab
        dialogAnim.PlayShow(onClose);   // pass closing-function to dialog
        equipment = equip;              //      keep equipment for the break panel
        _heroId = heroId;               //      keep hero id
        _onBreak = onBreak;             //      keep break callback
        equipDetail.ShowEquipment(equip, attributes, set, heroId, viewOnly, onReplace);
        groupToggle.gameObject.SetActive(!viewOnly && _heroId == 0);            // tabs only for editable, unequipped equipment
        // ShowTab is called even when the tabs are hidden, so the detail panel is still switched
        // on through OnTabChanged if the chosen toggle is already on.
        ShowTab((isBreak == false) ? tabUpgrade : tabBreak, !viewOnly && _heroId == 0);     // if isBreak == false show tabUpgrade
    }

    /// <summary>
    /// Market views clear the hero id and the break callback so that a later break tab cannot act
    /// on stale data from an earlier ShowEquipment call.
    /// </summary>
    public void ShowMarketSell(Equipment equip, HeroAttributes attributes, Action onSell, Action onClose) {
        dialogAnim.PlayShow(onClose);     // pass closing-function to dialog
        equipment  = equip;               //      keep equipment
        _heroId    = 0;                   //      no hero
        _onBreak   = null;                //      no break callback

        equipDetail.ShowMarketSell(equip, attributes, onSell); 
        groupToggle.gameObject.SetActive(false);           //  hide break and upgrade tabs
        // notify is false, so if tabUpgrade was off only its isOn flag changes and the toggle
        // group is not told.
        ShowTab(tabUpgrade, false);
    }

    public void ShowMarketBuy(Equipment equip, HeroAttributes attributes, int price, Action onBuy, Action onClose) {
        dialogAnim.PlayShow(onClose);     // pass closing-function to dialog
        equipment  = equip;               //      keep equipment
        _heroId    = 0;                   //      no hero
        _onBreak   = null;                //      no break callback

        equipDetail.ShowMarketBuy(equip, attributes, price, onBuy);
        groupToggle.gameObject.SetActive(false);           //  hide break and upgrade tabs
        ShowTab(tabUpgrade, false);
    }

    public void ShowHeroEquipments(HeroModel hero) {
        equipDetail.ShowHeroEquipments(hero, Close);
    }

    public void ShowNextHeroEquipment(int slot) {
        equipDetail.ShowNextHeroEquipment(slot);
    }

    // ---> close dialog with animation
    public void Close() {
        dialogAnim.Close();
    }

    // ---> tab switch between upgrade and break
    public void OnTabChanged(Toggle toggle) {
        if (toggle.isOn) {
            ( toggle as Selectable).image.sprite = ( toggle as Selectable).spriteState.highlightedSprite;       // selected tab uses highlighted sprite
            equipDetail.Switch(toggle == tabUpgrade);

            // The break panel is filled with the stored equipment before it is switched on further
            // down.
            if (toggle == tabBreak) {
                equipBreak.ShowBreakEquipment(equipment, _onBreak);                 //    show break panel
                activeGroup = equipBreak;
            }
            else {
                activeGroup = equipDetail;
            }

            // Runs after activeGroup is set, so OnUIActive and OnUIDeactive act on the panel that
            // is showing.
            equipBreak.Switch(toggle == tabBreak);
        } else {
            ( toggle as Selectable).image.sprite = ( toggle as Selectable).spriteState.disabledSprite;      // unselected tab uses disabled sprite
        }

    }

    /// <summary>
    /// If the toggle is already on, setting isOn would change nothing, so OnTabChanged is called
    /// directly to refresh the panels.
    /// </summary>
    private void ShowTab (Toggle toggle, bool notify) {
        if (toggle.isOn) {
            OnTabChanged(toggle);
        } else {
            toggle.isOn = true;
            if (notify) {

                // Turns the other toggles in the group off; toggle.group must be set when notify
                // is true.
                toggle.group.NotifyToggleOn(toggle);
            }
        }
    }

    //---------------------------------------------------------
    // ---------------GENERIC UNITY FUNCTIONS-------------------
    
    void Awake() {
        dialogAnim = GetComponent<DialogAnim>();
    }

    /// <summary>
    /// Only the tab that was last chosen is switched on again; it stays null until a tab has been
    /// shown.
    /// </summary>
    public override void OnUIActive() {
        if (activeGroup != null) {
            activeGroup.Switch(true);
        }
    }

    public override void OnUIDeactive() {
        if (activeGroup != null) {
            activeGroup.Switch(false);
        }
    }

    /// <summary>
    /// Drops the references and the callback so a closed dialog does not keep the equipment or the
    /// caller alive.
    /// </summary>
    public override void OnUIRemoved() {
        equipment       = null;
        _heroId         = 0;
        _onBreak        = null;

        // clear panels
        equipDetail.Clean();
        equipBreak.Clean();

        activeGroup = null;
    }
    //                 -GENERIC UNITY FUNCTIONS-



}
