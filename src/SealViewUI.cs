/*
 * Shows one seal's details and routes every seal action through a child dialog plus a server
 * request. ShowSeal stores the seal, its attributes, the optional hero and the view-only flag,
 * which every later action and Refresh read. Each action method opens its dialog asynchronously
 * and hands it callbacks. The dialog's confirm callback sends the matching GameFlow request. On
 * success, that request's callback redraws this view, refreshes or closes the dialog, and releases
 * it on close. Where no hero is given, hero id 0 is sent, and view-only mode hides the buttons
 * that change the seal.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utility;

public class SealViewUI : UIController {
    private Equipment equipment;
    private HeroAttributes attributes;
    private HeroModel _hero;
    private bool isViewOnly;
    private System.Action _onClose, _onReplace;

    public TextMeshProUGUI titleName;
    public TextMeshProUGUI equipmentLevel;
    public EquipmentCellUI equipCell;
    public TextMeshProUGUI equipKingdomEffect;
    public Image equipKingdom;
    public Image equipQuality;
    public TextMeshProUGUI equipQualityLevel;
    public GameObject objQualityMax;
    public GameObject[] subAttributes;
    public GameObject objBtnChangeKingdom, objBtnReplace, objBtnEnhance, objBtnUpgradeLevel, objBtnUpgradeQuality, objBtnFusion, objBtnChangeExtra;

    private DialogAnim dialogAnim;

    /// <summary>
    /// Stores the state before RefreshSeal, because Refresh reads isViewOnly, _hero and attributes.
    /// The Replace button is shown only when a replace callback was supplied.
    /// </summary>
    public void ShowSeal(Equipment equip, HeroAttributes attr, HeroModel hero, bool viewOnly, System.Action onReplace, System.Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        equipment = equip;
        attributes = attr;
        _hero = hero;
        isViewOnly = viewOnly;
        _onReplace = onReplace;
        objBtnReplace.SetActive(_onReplace != null);
        RefreshSeal(equip);
    }

    public void UpgradeLevel()
    {
        // The level cap comes from DataHelper.SealLevelMax, so a seal already at its cap gets a
        // message instead of the dialog.
        if (DataHelper.SealLevelMax(equipment) == equipment.Level) {
            GameUI.Instance.ShowMessage(TextData.getClientText(89), TextData.getClientText(132), null);
            return;
        }
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SealUpgradeLevelUI>("UI/SealUpgradeLevelUI", (upgradeSealUI) => {
            // The dialog reports the chosen materials and whether a confirmation is needed. An
            // empty material list sends nothing.
            upgradeSealUI.Show(equipment, _hero != null ? _hero.Id : 0, (List<int> materials, bool isRarePurple) => {
                if (materials.Count > 0) {
                    // When the flag is set, a confirmation dialog comes before the request. Its
                    // action button sends the upgrade, and on success the confirmation is closed
                    // with Cancel.
                    if (isRarePurple) {
                        string message = TextData.getClientText(169);
                        GameUI.Instance.ShowMessageAction(TextData.getClientText(89), message, (actionUI) => {
                            actionUI.SetNameActions(TextData.getClientText(89));
                            actionUI.SetNameCancel(TextData.getClientText(308));
                        }, (actionUI, actionIdx) => {
                            GameFlow.Instance.NET_SealUpgradeLevel(equipment.Id, _hero != null ? _hero.Id : 0, materials, (success) => {
                                if (success) {
                                    Refresh();
                                    // Both this view and the still-open upgrade dialog are
                                    // redrawn, so further upgrades can be chosen without reopening
                                    // it.
                                    upgradeSealUI.Refresh();
                                    actionUI.Cancel();
                                }
                            });
                        });
                    } else {
                        GameFlow.Instance.NET_SealUpgradeLevel(equipment.Id, _hero != null ? _hero.Id : 0, materials, (success) => {
                            if (success) {
                                Refresh();
                                upgradeSealUI.Refresh();
                            }
                        });
                    }
                }
            }, () => {
                GameUI.Instance.ReleaseUI(upgradeSealUI);
            });
        });
    }

    public void UpgradeQuality()
    {
        // Quality can only rise once the seal reaches the current quality's MaxLevel. For example,
        // with MaxLevel 20 and Level 15, the message is shown with 20 and no dialog opens.
        SealQualityInfo info = SealQualityInfo.mapInfo[equipment.Quality];
        if (info.MaxLevel > equipment.Level) {
            GameUI.Instance.ShowMessage(TextData.getClientText(90), TextData.getClientText(386, info.MaxLevel), null);
            return;
        }
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SealUpgradeQualityUI>("UI/SealUpgradeQualityUI", (enchantUI) => {
            enchantUI.Show(equipment, () => {
                // The target quality is always exactly one above the current one. The dialog is
                // closed only after the server accepts.
                GameFlow.Instance.NET_EnhanceSealQuality(equipment.Id, equipment.Quality + 1, _hero != null ? _hero.Id : 0, (success) => {
                    if (success) {
                        enchantUI.Close();
                        Refresh();
                    }
                });
            }, () => {
                GameUI.Instance.ReleaseUI(enchantUI);
            });
        });
    }

    public void Fusion()
    {
        // Fusion uses the same level gate as UpgradeQuality: Level must be at least the current
        // quality's MaxLevel.
        SealQualityInfo info = SealQualityInfo.mapInfo[equipment.Quality];
        if (info.MaxLevel > equipment.Level) {
            GameUI.Instance.ShowMessage(TextData.getClientText(90), TextData.getClientText(386, info.MaxLevel), null);
            return;
        }
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SealFusionUI>("UI/SealFusionUI", (fusionUI) => {
            fusionUI.Show(equipment, (materials) => {
                GameFlow.Instance.NET_FusionSeal(equipment.Id, materials, equipment.Quality + 1, _hero != null ? _hero.Id : 0, (response) => {
                    if (response.Success) {
                        // After fusion the seal is re-read. If a hero is set, it is the hero's
                        // seal; otherwise it is found in the inventory under the returned
                        // NewSealId.
                        Equipment newSeal = _hero != null ? _hero.Seal : GameFlow.Instance.ClientModel.Inventory.Equipments[response.NewSealId];
                        // RefreshSeal replaces the equipment field before the result dialog opens,
                        // so the result dialog receives the fused seal, not the consumed one.
                        RefreshSeal(newSeal);
                        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SealFusionResultUI>("UI/SealFusionResultUI", (fusionResultUI) => {
                            fusionResultUI.Show(equipment, _hero != null ? _hero.Id : 0, () => {
                                GameUI.Instance.ReleaseUI(fusionResultUI);
                                fusionUI.Close();
                            });
                        });
                    }
                });
            }, () => {
                GameUI.Instance.ReleaseUI(fusionUI);
            });
        });
    }

    public void Enchant()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SealEnchantUI>("UI/SealEnchantUI", (enchantUI) => {
            // The two flags chosen in the dialog are forwarded unchanged, and the requested level
            // is the current enchant level plus one.
            enchantUI.Show(equipment, _hero != null ? _hero.Id : 0, (useBinhAn, useTinhThiet) => {
                GameFlow.Instance.NET_SealEnchant(equipment.Id, _hero != null ? _hero.Id : 0, equipment.SealEnchantLevel + 1, useBinhAn, useTinhThiet, (response) => {
                    // Success only means the request went through. Whether the enchant itself
                    // took, and the old and new levels, come in isSuccess, oldLevel and newLevel.
                    // Both views are refreshed only after the result dialog is dismissed.
                    if (response.Success) {
                        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SealEnchantResultUI>("UI/SealEnchantResultUI", (resultUI) => {
                            resultUI.Show(equipment, _hero != null ? _hero.Id : 0, response.isSuccess, response.oldLevel, response.newLevel, () => {
                                GameUI.Instance.ReleaseUI(resultUI);
                                enchantUI.Refresh();
                                Refresh();
                            });
                        });
                    }
                });
            }, () => {
                GameUI.Instance.ReleaseUI(enchantUI);
            });
        });
    }

    public void ChangeKingdom()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SealChangeKingdomUI>("UI/SealChangeKingdomUI", (changeUI) => {
            changeUI.ShowSeal(equipment, (needCash) => {
                // The dialog decides whether cash is spent, and that flag is passed straight
                // through.
                GameFlow.Instance.NET_ChangeSealKingdom(equipment.Id, _hero != null ? _hero.Id : 0, needCash, (success) => {
                    if (success) {
                        changeUI.Refresh();
                        Refresh();
                    }
                });
            }, () => {
                GameUI.Instance.ReleaseUI(changeUI);
            });
        });
    }

    /// <summary>
    /// index is zero-based from the slot buttons, while the dialog and request take slot numbers
    /// from 1, so slot index 0 is sent as 1.
    /// </summary>
    public void UnlockExtra(int index)
    {
        if (isViewOnly)
            return;
        
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SealUnlockExtraUI>("UI/SealUnlockExtraUI", (unlockUI) => {
            unlockUI.Show(index + 1, () => {
                GameFlow.Instance.NET_SealOpenExtra(equipment.Id, index + 1, _hero != null ? _hero.Id : 0, (success) => {
                    if (success) {
                        Refresh();
                        unlockUI.Close();
                    }
                });
            }, () => {
                GameUI.Instance.ReleaseUI(unlockUI);
            });
        });
    }

    public void ChangeExtra()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SealChangeExtraUI>("UI/SealChangeExtraUI", (changeUI) => {
            changeUI.Show(equipment, (cash, locked1, locked2, locked3) => {
                // The reroll targets the last opened extra slot. The three lock flags from the
                // dialog go through in order.
                GameFlow.Instance.NET_SealChangeExtra(equipment.Id, equipment.GetLastOpenExtraId(), _hero != null ? _hero.Id : 0, cash, locked1, locked2, locked3, (success) => {
                    if (success) {
                        changeUI.Refresh();
                        Refresh();
                    }
                });
            }, () => {
                GameUI.Instance.ReleaseUI(changeUI);
            });
        });
    }

    public void Replace()
    {
        _onReplace();
    }

    public void ShowHelpSeal()
    {
        GameUI.Instance.ShowInfo(TextData.getClientText(59), TextData.getClientText(493), TextAlignmentOptions.Left, 1200, null);
    }

    public void ShowHelpExtra()
    {
        GameUI.Instance.ShowInfo(TextData.getClientText(59), TextData.getClientText(494), TextAlignmentOptions.Left, 1050);
    }
    
    public void RefreshSeal(Equipment equip)
    {
        equipment = equip;
        Refresh();
    }

    /// <summary>
    /// Redraws everything from the equipment field, so it must be set first, through ShowSeal or
    /// RefreshSeal.
    /// </summary>
    public void Refresh()
    {
        UIHelper.SetEquipmentName(titleName, equipment);
        equipKingdom.sprite = UIHelper.GetKingdomIcon(equipment.SealKingdom);

        // Without a hero, the kingdom is taken as 0, so the effect is drawn in the inactive color
        // and grayscale unless the seal's kingdom is also 0.
        int heroKingdom = _hero != null ? HeroInfo.mapInfo[_hero.Id].Kingdom : 0;
        equipKingdomEffect.color = heroKingdom != equipment.SealKingdom ? UIHelper.ToColor(0x585858FF) : UIHelper.ToColor(0x00FF1EFF);
        equipKingdom.material = heroKingdom != equipment.SealKingdom ? CaldaRenAssets.GrayscaleMaterial : CaldaRenAssets.UIDefaultMaterial;
        objBtnChangeKingdom.SetActive(!isViewOnly);

        equipCell.ShowSeal(equipment, heroKingdom, false);

        equipQuality.sprite = UIHelper.GetEquipmentQuality(equipment.Quality);
        // Quality 5 is the top. Below it the quality upgrade and fusion buttons show, and at
        // exactly 5 the max marker shows instead.
        objBtnUpgradeQuality.SetActive(!isViewOnly && equipment.Quality < 5);
        objBtnFusion.SetActive(!isViewOnly && equipment.Quality < 5);
        objQualityMax.SetActive(equipment.Quality == 5);
        objBtnEnhance.SetActive(!isViewOnly && equipment.SealEnchantLevel < 20);

        SealQualityInfo qualityInfo = SealQualityInfo.mapInfo[equipment.Quality];
        // At quality 5 this text is not rewritten and keeps whatever it held before.
        if (equipment.Quality < 5) {
            equipQualityLevel.text = string.Format(TextData.getClientText(203), qualityInfo.MaxLevel);
        }

        int maxLevel = DataHelper.SealLevelMax(equipment);
        // The level button hides only when both quality is 5 and Level is 60 or more.
        objBtnUpgradeLevel.SetActive(!isViewOnly && (equipment.Quality < 5 || equipment.Level < 60));
        equipmentLevel.text = string.Format(TextData.getClientText(204), maxLevel);

        // Rerolling extras needs at least the first extra slot opened.
        objBtnChangeExtra.SetActive(!isViewOnly && equipment.SealExtra1Id > 0);
        // Extra slots 0, 1 and 2 unlock at qualities 3, 4 and 5.
        ShowExtraAttribute(0, 3, equipment.SealExtra1Id);
        ShowExtraAttribute(1, 4, equipment.SealExtra2Id);
        ShowExtraAttribute(2, 5, equipment.SealExtra3Id);
    }

    /// <summary>
    /// Each subAttributes entry must have children in this order: a locked overlay, an unlock
    /// prompt, a name text and an effect text. The slot shows exactly one state. Below the unlock
    /// quality only the overlay shows. When unlocked but empty (extraId 0) only the prompt shows.
    /// When filled, the name and effect show, with the value read from attributes. For example, a
    /// quality-4 seal shows slot 2 (unlock at 5) as locked.
    /// </summary>
    private void ShowExtraAttribute(int attIdx, int qualityUnlocked, int extraId)
    {
        var objAttribute = subAttributes[attIdx].transform;
        GameObject objQualityLocked = objAttribute.GetChild(0).gameObject;
        objQualityLocked.SetActive(equipment.Quality < qualityUnlocked);

        GameObject objUnlockable = objAttribute.GetChild(1).gameObject;
        var objName = objAttribute.GetChild(2).GetComponent<TextMeshProUGUI>();
        var objEffect = objAttribute.GetChild(3).GetComponent<TextMeshProUGUI>();
        if (equipment.Quality >= qualityUnlocked)
        {
            objUnlockable.SetActive(extraId == 0);
            if (extraId > 0)
            {
                objName.gameObject.SetActive(true);
                objEffect.gameObject.SetActive(true);
                int value = attributes[extraId];
                UIHelper.SetExtraEffectInfo(objName, objEffect, extraId, value);
            }
            else
            {
                objName.gameObject.SetActive(false);
                objEffect.gameObject.SetActive(false);
            }
        }
        else
        {
            objUnlockable.SetActive(false);
            objName.gameObject.SetActive(false);
            objEffect.gameObject.SetActive(false);
        }
    }

    private void Awake()
    {
        // Cached here because ShowSeal plays the dialog animation through it.
        dialogAnim = GetComponent<DialogAnim>();
    }
}
