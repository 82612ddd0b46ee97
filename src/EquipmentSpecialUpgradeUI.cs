/*
 * Dialog for rerolling an equipment's special hero binding and effect, and for leveling it up.
 * Show resets all options and calls RefreshDefault. The toggles and the hero picker feed
 * RefreshOptions, which works out the success rate, cash cost and material cost and stores the
 * costs for Upgrade. Upgrade checks the chosen options and passes the costs and option flags to
 * the caller. While PerCanRevert is true, Refresh locks the options and shows controls to accept
 * or revert the pending result, which are routed through ConfirmResult and ConfirmRevert.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EquipmentSpecialUpgradeUI : UIController
{
    public GameObject beforeNone;
    public PerHeroEquipView beforeStat;
    public PerHeroEquipView afterStat;
    public TextMeshProUGUI equipPerLevel;
    public Toggle toggleNewHero;
    public TextMeshProUGUI textNewHero;
    public TextMeshProUGUI selectedHeroName;
    public GrayscaleButton buttonSelectHero;
    public Toggle toggleKeepHero;
    public TextMeshProUGUI textKeepHero;
    public Toggle toggleKeepAttrType;
    public TextMeshProUGUI textKeepAttrType;
    public TMP_Dropdown filterAttrValue;
    public GrayscaleButton buttonAttrValue;
    public Toggle toogleUseCash;
    public TextMeshProUGUI textUseCash;
    public Image imageMaterialUpgrade;
    public TextMeshProUGUI materialCost;
    public TextMeshProUGUI costCash;
    public TextMeshProUGUI successPercent;
    public GameObject objBtnUpgrade;
    public GameObject objConfirmResult;
    public GameObject objGroupButtons;
    public GrayscaleButton btnLevelUp;
    private Action<int, int, int, bool[]> _onUpgrade;
    private Action<bool> _onConfirmResult;
    private Action _onLevelUp;
    private DialogAnim dialogAnim;
    private Equipment equip;
    private HeroAttributes attr;
    private int _heroId;
    /// <summary>
    /// Hero chosen for the reroll; 0 means none has been picked.
    /// </summary>
    private int _perHeroId;
    /// <summary>
    /// Material and cash costs last calculated by RefreshOptions and sent unchanged by Upgrade.
    /// </summary>
    private int _materialCost;
    private int _totalCash;

    void Awake()
    {
        this.dialogAnim = base.GetComponent<DialogAnim>();
        imageMaterialUpgrade.sprite = UIHelper.GetItemIcon(71);
    }

    public void Show(Equipment equipment, HeroAttributes attributes, int ownerId, Action<int, int, int, bool[]> onUpgrade, Action<bool> onConfirmResult, Action onLevelUp, Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        _onUpgrade = onUpgrade;
        _onConfirmResult = onConfirmResult;
        _onLevelUp = onLevelUp;
        equip = equipment;
        attr = attributes;
        _heroId = ownerId;
        // Defaults: new hero on, use cash on, keep attribute type off, and the first dropdown
        // entry.
        toggleNewHero.isOn = true;
        toogleUseCash.isOn = true;
        toggleKeepAttrType.isOn = false;
        filterAttrValue.value = 0;
        this._perHeroId = 0;
        RefreshDefault();
    }

    public void ShowHelp()
    {
        string msg = TextData.getClientText(380);
        GameUI.Instance.ShowMessage(TextData.getClientText(59), msg, TextAlignmentOptions.Left, 800);
    }

    public void LevelUp()
    {
        // Two requests are involved. The first fetches preview values for the next level and opens
        // the level-up dialog with them. Its level-up callback sends the real level-up request,
        // and on success updates both dialogs and notifies the caller. Closing the child dialog
        // releases it.
        GameFlow.Instance.NET_ReviewPerEquipLevelUp(this.equip.Id, this._heroId, (response) =>
        {
            if (response.Success)
            {
                GameUI.Instance.ShowUIWithOverlayBackgroundAsync<EquipmentSpecialLevelUpUI>
                    ("UI/EquipmentSpecialLevelUpUI",
                    (levelupUI) =>
                    {
                        levelupUI.Show(equip, attr, _heroId, response.PerEffectHero, response.PerEffectNoHero, () =>
                            {
                                GameFlow.Instance.NET_PerEquipLevelUp(this.equip.Id, this._heroId, (response2) =>
                                {
                                    if (response2.Success)
                                    {
                                        levelupUI.Refresh(response2.PerEffectHero, response2.PerEffectNoHero);
                                        this.Refresh();
                                        this._onLevelUp();
                                    }
                                });
                            }, () =>
                            {
                                GameUI.Instance.ReleaseUI(levelupUI, true);
                            });
                    });
            }
        });
    }

    public void Upgrade()
    {
        // Picking the hero that is already bound while new hero is on is rejected with a message.
        if (toggleNewHero.isOn && this.equip.PerHeroId > 0 && _perHeroId == equip.PerHeroId)
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(379), TextData.getClientText(382));
            return;
        }
        else if (toggleKeepHero.isOn && toggleKeepAttrType.isOn && filterAttrValue.value != 0)
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(379), TextData.getClientText(383));
            return;
        }

        // When the effect value is already 10, or 9 for effect id 4, the player has to confirm
        // before the upgrade is sent.
        if ((this.equip.PerEffectVal == 10 && this.equip.PerEffectId != 4) || (this.equip.PerEffectVal == 9 && this.equip.PerEffectId == 4))
        {
            GameUI.Instance.ShowMessageAction(TextData.getClientText(379), TextData.getClientText(384),
                (actionUI) => {
                    actionUI.SetNameActions(TextData.getClientText(379));
                    actionUI.SetNameCancel(TextData.getClientText(307));
                },
                (actionUI, idx) =>
                {
                    actionUI.Cancel();
                    // The flags are sent in this order: keep hero, keep attribute type, dropdown
                    // not on its first entry, use cash.
                    _onUpgrade(_materialCost, _perHeroId, _totalCash, new bool[] { toggleKeepHero.isOn, toggleKeepAttrType.isOn, filterAttrValue.value != 0, toogleUseCash.isOn });
                });
        }
        else
        {
            _onUpgrade(_materialCost, _perHeroId, _totalCash, new bool[] { toggleKeepHero.isOn, toggleKeepAttrType.isOn, filterAttrValue.value != 0, toogleUseCash.isOn });
        }
    }

    public void ConfirmResult()
    {
        // false accepts the pending result and true reverts it; what that means is left to the
        // callback.
        _onConfirmResult(false);
    }

    public void ConfirmRevert()
    {
        _onConfirmResult(true);
    }

    public void ShowSelectHero()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<HeroListUI>("UI/HeroListUI2", 
            (heroListUI) =>
            {
                heroListUI.Show(0, () =>
                    {
                        GameUI.Instance.ReleaseUI(heroListUI, true);
                    }, (hero) =>
                    {
                        // A null pick clears the choice back to 0; RefreshOptions then updates the
                        // name and the costs.
                        _perHeroId = (hero != null ? hero.Id : 0);
                        RefreshOptions();
                        heroListUI.Close();
                    }, 
                    (listHeroes) => {
                        // Heroes with Rare 0 are removed from the list before it is shown.
                        listHeroes.RemoveAll(h => h.HeroInfo.Rare == 0);
                    }, true);
            });
    }

    public void OnToggleUseCashChanged()
    {
        RefreshOptions();
    }

    public void OnToggleNewHeroChanged()
    {
        RefreshOptions();
    }

    public void OnToggleKeepAttributeTypeChanged()
    {
        RefreshOptions();
    }

    public void OnOptionAttributeValueChanged()
    {
        RefreshOptions();
    }

    public void RefreshDefault()
    {
        // Options are only recalculated when no result is pending, because in that state the
        // controls are locked.
        if (!this.equip.PerCanRevert)
        {
            RefreshOptions();
        }
        Refresh();
    }

    private void Refresh()
    {
        this.btnLevelUp.SetEnableButton(equip.PerEffectId != 0);
        this.equipPerLevel.text = string.Format("{0}: {1}", TextData.getClientText(376).ToUpper(), equip.PerLevel);

        this.beforeNone.SetActive(equip.PerHeroId == 0);
        this.beforeStat.gameObject.SetActive(equip.PerHeroId != 0);
        if (equip.PerHeroId != 0)
        {
            beforeStat.Show(equip, attr.PerEffectWithHero, attr.PerEffectWithoutHero, _heroId);
        }

        buttonSelectHero.SetEnableButton(!equip.PerCanRevert);
        toggleNewHero.interactable = !equip.PerCanRevert;
        toogleUseCash.interactable = !equip.PerCanRevert;
        // Labels use the active colour when editable and grey when locked; the keep options also
        // need a hero to be bound.
        textNewHero.color = textUseCash.color = !equip.PerCanRevert ? new Color(232 / 255f, 209 / 255f, 142 / 255f) : new Color(90 / 255f, 90 / 255f, 90 / 255f);
        toggleKeepHero.interactable = equip.PerHeroId != 0 && !equip.PerCanRevert;
        textKeepHero.color = textKeepAttrType.color = (equip.PerHeroId != 0 && !equip.PerCanRevert) ? new Color(232 / 255f, 209 / 255f, 142 / 255f) : new Color(90 / 255f, 90 / 255f, 90 / 255f);
        toggleKeepAttrType.interactable = equip.PerHeroId != 0 && !equip.PerCanRevert;
        filterAttrValue.interactable = toggleKeepAttrType.isOn && equip.PerHeroId != 0 && !equip.PerCanRevert;

        afterStat.gameObject.SetActive(equip.NextPerHeroId != 0 && equip.PerCanRevert);
        if (equip.NextPerHeroId != 0 && equip.PerCanRevert)
        {
            afterStat.ShowNext(equip, attr.NextPerEffectWithHero, attr.NextPerEffectWithoutHero, _heroId);
        }

        objBtnUpgrade.SetActive(!equip.PerCanRevert);
        // A pending result with no bound hero shows a single confirm control, while one with a
        // bound hero shows the accept or revert buttons.
        objConfirmResult.SetActive(equip.PerCanRevert && equip.PerHeroId == 0);
        objGroupButtons.SetActive(equip.PerCanRevert && equip.PerHeroId > 0);

    }

    private void RefreshOptions()
    {
        if (this._perHeroId == 0)
        {
            selectedHeroName.text = TextData.getClientText(377);
            selectedHeroName.enableVertexGradient = false;
        }
        else
        {
            UIHelper.SetHeroName(selectedHeroName, HeroInfo.mapInfo[this._perHeroId]);
        }
        // Using cash shows a 100% success rate, otherwise 80%.
        this.successPercent.text = string.Format("{0}%", toogleUseCash.isOn ? 100 : 80);
        this.buttonSelectHero.SetEnableButton(toggleNewHero.isOn);
        this.buttonAttrValue.SetEnableButton(toggleKeepAttrType.isOn);
        ClientModel clientMod = GameFlow.Instance.ClientModel;
        int totalCost = 0;
        // The cash cost adds up price ids by option: 19 for use cash, 15 for new hero with a hero
        // picked, 16 when new hero is off, and 17 or 18 for keep attribute type depending on the
        // dropdown. For example, cash on and new hero on with a hero picked gives price 19 plus
        // price 15.
        if (toogleUseCash.isOn)
        {
            totalCost += clientMod.GetPrice(19);
        }
        if (toggleNewHero.isOn)
        {
            totalCost += (this._perHeroId != 0 ? clientMod.GetPrice(15) : 0);
        }
        if (!toggleNewHero.isOn)
        {
            totalCost += clientMod.GetPrice(16);
        }
        if (toggleKeepAttrType.isOn)
        {
            totalCost += (filterAttrValue.value == 0 ? clientMod.GetPrice(17) : clientMod.GetPrice(18));
        }
        // The cash cost row is hidden when nothing costs cash.
        costCash.transform.parent.gameObject.SetActive(totalCost > 0);
        if (totalCost > 0)
        {
            UIHelper.SetCost2(totalCost, clientMod.GameModel.Cash, new TextMeshProUGUI[] { costCash });
        }

        _totalCash = totalCost;

        int avaiable = clientMod.Inventory.GetItemCount(72);
        // While the player owns any of item 72, the material cost is 0 and the owned count is
        // shown; otherwise 19 of item 71 is charged.
        if (avaiable > 0)
        {
            _materialCost = 0;
            materialCost.text = TextData.getClientText(248, avaiable);
        }
        else
        {
            _materialCost = 19;
            UIHelper.SetCost(_materialCost, clientMod.Inventory.GetItemCount(71), new TextMeshProUGUI[] { materialCost });
        }
    }
}
