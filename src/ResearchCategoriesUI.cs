/*
 * Tabbed dialog over five research categories. Each Show variant plays the open animation and
 * selects one tab. OnTabChanged then swaps the tab visuals, switches the matching category group
 * on and the others off, sets the title and moves the refresh listener to the new active group.
 * activeGroup is the state that OnUIActive, OnUIDeactive and OnUIRemoved act on, and OnUIRemoved
 * also clears each category's cached versions.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ResearchCategoriesUI : UIController
{
	public TMPro.TextMeshProUGUI title;
    public ResearchCategoryUI tabManage;
    public ResearchCategoryUI tabArmy;
    public ResearchCategoryUI tabEquip;
    public ResearchCategoryUI tabHero;
    public ResearchCategoryUI tabFactory;

    public Toggle toggleManage;
    public Toggle toggleArmy;
    public Toggle toggleEquip;
    public Toggle toggleHero;
    public Toggle toggleFactory;

	public Color colorTabOn;
	public Color colorTabOff;

    private DialogAnim dialogAnim;
    /// <summary>
    /// The group of the selected tab; null until a tab is selected, and null again after
    /// OnUIRemoved.
    /// </summary>
    private UIGroup activeGroup;

    public void Show(Action onClose)
    {
        this.ShowTab(toggleManage, onClose);
    }

    public void ShowTabArmy(Action onClose)
    {
        this.ShowTab(toggleArmy, onClose);
    }

    public void ShowTabEquip(Action onClose)
    {
        this.ShowTab(toggleEquip, onClose);
    }

    public void ShowTabHero(Action onClose)
    {
        this.ShowTab(toggleHero, onClose);
    }

    public void ShowTabFactory(Action onClose)
    {
        this.ShowTab(toggleFactory, onClose);
    }

    public void OnTabChanged(Toggle toggle)
    {
        // Only the newly selected toggle runs the switch logic; an off toggle just gets the off
        // sprite and color.
        if (toggle.isOn)
        {
			toggle.image.sprite = toggle.spriteState.highlightedSprite;
			toggle.image.SetNativeSize();
			toggle.GetComponentInChildren<TMPro.TextMeshProUGUI>().color = colorTabOn;

            this.tabManage.Switch(toggle == toggleManage);
            this.tabArmy.Switch(toggle == toggleArmy);
            this.tabEquip.Switch(toggle == toggleEquip);
            this.tabHero.Switch(toggle == toggleHero);
            this.tabFactory.Switch(toggle == toggleFactory);
            // The old group stops receiving refresh calls before activeGroup is replaced, and the
            // new group is registered afterwards.
            if (this.activeGroup != null && this.activeGroup is IRefreshUIListener)
            {
                UnregisterRefreshListener(this.activeGroup as IRefreshUIListener);
            }
            if (toggle == toggleManage)
            {
                this.title.text = TextData.getClientText(262);
                this.activeGroup = this.tabManage;
            }
            else if (toggle == toggleArmy)
            {
                this.title.text = TextData.getClientText(268);
                this.activeGroup = this.tabArmy;
			}
			else if (toggle == toggleEquip)
            {
                this.title.text = TextData.getClientText(254);
                this.activeGroup = this.tabEquip;
            }
            else if (toggle == toggleHero)
            {
                this.title.text = TextData.getClientText(264);
                this.activeGroup = this.tabHero;
            }
            else if (toggle == toggleFactory)
            {
                this.title.text = TextData.getClientText(265);
                this.activeGroup = this.tabFactory;
            }

            if (this.activeGroup != null && this.activeGroup is IRefreshUIListener)
            {
                RegisterRefreshListener(this.activeGroup as IRefreshUIListener);
            }
		}
		else
        {
            toggle.image.sprite = toggle.spriteState.disabledSprite;
			toggle.image.SetNativeSize();
			toggle.GetComponentInChildren<TMPro.TextMeshProUGUI>().color = colorTabOff;
		}
    }

    public void OnTogglePointerEnter(Toggle toggle)
    {
        toggle.GetComponentInChildren<TMPro.TextMeshProUGUI>().color = colorTabOn;
    }

    public void OnTogglePointerExit(Toggle toggle)
    {
        // On pointer exit the text takes the color that matches the toggle's state, undoing the
        // hover color.
        toggle.GetComponentInChildren<TMPro.TextMeshProUGUI>().color = toggle.isOn ? colorTabOn : colorTabOff;
    }

    public override void OnUIActive()
    {
        // Brings back the selected tab's group when the dialog becomes active again.
        if (this.activeGroup != null)
        {
            this.activeGroup.Switch(true);
        }
    }

    public override void OnUIDeactive()
    {
        if (this.activeGroup != null)
        {
            this.activeGroup.Switch(false);
        }
    }

    public override void OnUIRemoved()
    {
        // Clean zeroes each category's cached versions, so the next version check in OnSwitch or
        // OnRefreshUI finds a mismatch while the model versions are nonzero.
        this.tabManage.Clean();
        this.tabArmy.Clean();
        this.tabEquip.Clean();
        this.tabHero.Clean();
        this.tabFactory.Clean();
        if (this.activeGroup != null && this.activeGroup is IRefreshUIListener)
        {
            UnregisterRefreshListener(this.activeGroup as IRefreshUIListener);
        }
        this.activeGroup = null;
    }

    void Awake()
    {
        this.dialogAnim = GetComponent<DialogAnim>();
    }

    void ShowTab(Toggle tab, Action onClose)
    {
        this.dialogAnim.PlayShow(onClose);
        // All five categories are registered up front; OnTabChanged later unregisters and
        // re-registers only the active one.
        this.RegisterRefreshListener(this.tabManage);
        this.RegisterRefreshListener(this.tabArmy);
        this.RegisterRefreshListener(this.tabEquip);
        this.RegisterRefreshListener(this.tabHero);
        this.RegisterRefreshListener(this.tabFactory);
        // Setting isOn to the value it already has raises no change event, so an already-on tab is
        // handled by calling OnTabChanged directly; otherwise the toggle's change event is relied
        // on.
        if (tab.isOn)
        {
            this.OnTabChanged(tab);
        }
        else
        {
            tab.isOn = true;
        }
    }
}
