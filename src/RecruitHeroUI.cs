/*
 * Hosts the recruit, summon and explore tabs in one dialog, driven by three toggles. OnTabChanged
 * switches every tab, so only the chosen one is on, and records it as activeGroup; OnUIActive and
 * OnUIDeactive switch that group along with the dialog. An explore badge shows patrol state and is
 * recomputed only when the summon data version changes.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using TMPro;

public class RecruitHeroUI : UIController {
    public TMPro.TextMeshProUGUI title;
    public Toggle toggleRecruit, toggleSummon, toggleExplore;
    public Sprite sprNofityAvailble, sprNotifyRunnning;
    public Image imageNotifyExplore;
    public RecruitHeroTabRecruit tabRecruit;
    public RecruitHeroTabSummon tabSummon;
    public RecruitHeroTabExplore tabExplore;

    DialogAnim dialogAnim;

    UIGroup activeGroup;
    int versionExplore;

    public void Show(Action onClose)	{
		ShowTab(toggleRecruit, onClose);
        RefreshNotifyExplore();
	}

    /// <summary>
    /// A toggle that turns on takes its highlighted sprite and the on color; one that turns off
    /// takes its disabled sprite and the off color.
    /// </summary>
    public void OnTabChanged(Toggle toggle) {
        if (toggle.isOn) {
            toggle.image.sprite = toggle.spriteState.highlightedSprite;
            toggle.image.SetNativeSize();
            toggle.GetComponentInChildren<TextMeshProUGUI>().color = CaldaRenAssets.ColorTabOn;
            tabRecruit.Switch(toggle == toggleRecruit);
            tabSummon.Switch(toggle == toggleSummon);			
            tabExplore.Switch(toggle == toggleExplore);            
            
            if (toggle == toggleRecruit) {
				title.text = TextData.getClientText(78);
                activeGroup = tabRecruit;
            } else if (toggle == toggleSummon) {
                title.text = TextData.getClientText(261);
				activeGroup = tabSummon;
            } else if (toggle == toggleExplore) {
                title.text = TextData.getClientText(113);
                activeGroup = tabExplore;
            }
        } else {
            toggle.image.sprite = toggle.spriteState.disabledSprite;
            toggle.image.SetNativeSize();
            toggle.GetComponentInChildren<TextMeshProUGUI>().color = CaldaRenAssets.ColorTabOff;
        }
    }

    public void OnTogglePointerEnter(Toggle toggle) {
        toggle.GetComponentInChildren<TextMeshProUGUI>().color = CaldaRenAssets.ColorTabOn;
    }

    public void OnTogglePointerExit(Toggle toggle) {
        toggle.GetComponentInChildren<TextMeshProUGUI>().color = 
            toggle.isOn? CaldaRenAssets.ColorTabOn : CaldaRenAssets.ColorTabOff ;
    }

    /// <summary>
    /// The badge hides once the daily patrol is finished; otherwise it shows the available sprite
    /// or the running sprite.
    /// </summary>
    void RefreshNotifyExplore() {
        ClientModel client = GameFlow.Instance.ClientModel;
        versionExplore = client.Activity.SummonData.Version;
        imageNotifyExplore.gameObject.SetActive(!client.IsPatrolDailyFinished());
        imageNotifyExplore.sprite = client.IsPatrolAvailable() ? 
            sprNofityAvailble : sprNotifyRunnning;
    }

    void Awake () {
		dialogAnim = GetComponent<DialogAnim>();
	}

    public override void OnUIActive() {
        if (activeGroup != null)    {
            activeGroup.Switch(true);
        }
    }

    public override void OnUIDeactive() {
        activeGroup.Switch(false);
    }
    
    public override void OnUIRefresh() {
        if (versionExplore != GameFlow.Instance.ClientModel.Activity.SummonData.Version) {
            RefreshNotifyExplore();
        }
	}

    /// <summary>
    /// Clearing the tabs and activeGroup makes the next Show start fresh, and OnUIActive skips
    /// switching while activeGroup is null.
    /// </summary>
    public override void OnUIRemoved() {
        tabRecruit.Clean();
		tabSummon.Clean();        
        tabExplore.Clean();
        activeGroup = null;
    }

    /// <summary>
    /// When the toggle is already on, setting isOn would change nothing, so OnTabChanged is called
    /// directly.
    /// </summary>
    void ShowTab(Toggle tab, System.Action onClose)	{
        dialogAnim.PlayShow(onClose);
        if (tab.isOn) {
            OnTabChanged(tab);
        }	else	{
           tab.isOn = true;
        }
    }
}
