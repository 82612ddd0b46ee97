/*
 * Runs the arena dialog, which has three tabs, each toggle paired with one tab group. Show opens
 * the dialog and selects the register tab. OnTabChanged restyles the toggle, switches the matching
 * group on and the others off, and moves refresh-listener registration from the previous active
 * group to the new one. OnUIActive and OnUIDeactive switch that remembered group, and OnUIRemoved
 * cleans all three tabs and forgets it. Show and Close rely on the DialogAnim cached in Awake.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ArenaUI : UIController
{   
    public Toggle toggleRegister;
    public Toggle toggleBattle;
    public Toggle toggleShop;

    public ArenaTabRegister tabRegister;
    public ArenaTabBattle tabBattle;
    public ArenaTabShop tabShop;

    /// <summary>
    /// Tab group currently shown; null until a tab is first turned on, and null again after
    /// OnUIRemoved.
    /// </summary>
    private UIGroup activeGroup;

    private DialogAnim dialogAnim;

    public void Show(System.Action onClose)
    {
        ShowTab(toggleRegister, onClose);
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    public void OnTabChanged(Toggle toggle)
    {	
        if(toggle.isOn)
        {
            Image toggleImage = toggle.image;
            SpriteState toggleState = toggle.spriteState;
            toggleImage.sprite = toggleState.highlightedSprite;
            toggleImage.SetNativeSize();

            toggle.GetComponentInChildren<TextMeshProUGUI>().color = CaldaRenAssets.ColorTabOn;

            tabRegister.Switch(toggle == toggleRegister);
            tabBattle.Switch(toggle == toggleBattle);
            tabShop.Switch(toggle == toggleShop);

            // Kept so the previous group stops receiving refresh callbacks; re-selecting the same
            // tab skips the unregister and only registers again.
            UIGroup preGroup = activeGroup;

            if(toggle == toggleRegister)
            {
                activeGroup = tabRegister;
            }
            else if(toggle == toggleBattle)
            {
                activeGroup = tabBattle;
            }
            else if(toggle == toggleShop)
            {
                activeGroup = tabShop;
            }

            if(preGroup != null && preGroup != activeGroup && preGroup is IRefreshUIListener)
            {
                UnregisterRefreshListener(preGroup as IRefreshUIListener);
            }

            if(activeGroup != null && activeGroup is IRefreshUIListener)
            {
                RegisterRefreshListener(activeGroup as IRefreshUIListener);
            }
        }
        else
        {
            // A toggle that is off only gets the disabled sprite and off color; the groups are
            // switched by the branch for the toggle that is on.
            Image toggleImage = toggle.image;
            SpriteState toggleState = toggle.spriteState;
            toggleImage.sprite = toggleState.disabledSprite;
            toggleImage.SetNativeSize();

            toggle.GetComponentInChildren<TextMeshProUGUI>().color = CaldaRenAssets.ColorTabOff;
        }
    }

    public void OnTogglePointerEnter(Toggle toggle)
    {
        toggle.GetComponentInChildren<TextMeshProUGUI>().color = CaldaRenAssets.ColorTabOn;
    }

    public void OnTogglePointerExit(Toggle toggle)
    {
        // Restores the color that matches the toggle's state, undoing the hover color unless the
        // toggle is on.
        toggle.GetComponentInChildren<TextMeshProUGUI>().color = toggle.isOn ? CaldaRenAssets.ColorTabOn : CaldaRenAssets.ColorTabOff;
    }

    public override void OnUIActive()
    {
        if(activeGroup != null) activeGroup.Switch(true);
    }

    public override void OnUIDeactive()
    {
        activeGroup.Switch(false);
    }

    public override void OnUIRemoved()
    {
        tabRegister.Clean();
        tabBattle.Clean();
        tabShop.Clean();
        activeGroup = null;
    }
    
    private void ShowTab(Toggle tab, System.Action onClose)
    {
        dialogAnim.ShowInstantlyAndHideNoAnim(onClose);

        // Setting isOn to the value it already has raises no change event in Unity's Toggle, so a
        // tab that is already on is handled by calling OnTabChanged directly.
        if(tab.isOn)
        {
            OnTabChanged(tab);
        }
        else
        {
            tab.isOn = true;
        }
    }
    
    private void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
}
