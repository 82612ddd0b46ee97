/*
 * Shows the detail panel for one piece of equipment and routes every upgrade action on it.
 * ShowEquipment, ShowMarketSell and ShowMarketBuy set the hero id, view-only flag and callbacks,
 * then call RefreshEquipment, which stores the piece and calls Refresh to redraw text, gem slots,
 * buttons and the selection arrow. Once ShowHeroEquipments attaches a hero, six slot views let the
 * user move between pieces, and the set list is rebuilt from the pieces that hero wears. Each
 * action method first checks a feature lock and offers the research screen if it is locked;
 * otherwise it opens a sub-panel whose confirm callback sends a GameFlow request and redraws on
 * success.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Detail panel driven by UIGroup activation; OnSwitch refreshes the lock overlays each time the
/// panel becomes active.
/// </summary>
public class EquipmentDetailUI : UIGroup
{
    // top bar
    public TextMeshProUGUI titleName;
    /// <summary>
    /// Cell at the top that redraws the current piece on every Refresh.
    /// </summary>
    public EquipmentCellUI equipCell;

    // equip info
    public TextMeshProUGUI equipSetName;
    public TextMeshProUGUI equipSetEffect;
    /// <summary>
    /// Receives the set text built by UIHelper.SetEquipmentSet from the current piece and
    /// setEquips.
    /// </summary>
    public TextMeshProUGUI equipSetAll;
    public Image equipQuality;
    public TextMeshProUGUI equipQualityLevel;
    /// <summary>
    /// Shown only when quality equals 5, the top value Refresh checks for.
    /// </summary>
    public GameObject objQualityMax;
    public Sprite spriteSlotLocked;
    public Sprite spriteSlotUnlocked;
    /// <summary>
    /// Indexes 0, 1 and 2 map to Geme1, Geme2 and Geme3; a slot shows the unlocked sprite when its
    /// value is zero or more.
    /// </summary>
    public Image[] equipGemSlots;
    /// <summary>
    /// Gem icons per slot, shown only when the matching Geme value is above zero.
    /// </summary>
    public Image[] equipGems;
    public GameObject objGems;
    public GameObject objGemNone;

    // equip effect
    public GameObject[] effectGems;

    // special hero
    public GameObject objHeroNone;
    public GameObject objHeroEquip;
    public TextMeshProUGUI equipPerfectLevel;
    /// <summary>
    /// Filled only when the piece has a PerHeroId above zero.
    /// </summary>
    public PerHeroEquipView equipPerHeroDetail;

    // progress
    public GrayscaleButton buttonSell;
    public GameObject objSellRequireLevel;
    public GameObject objButtonReplace;
    public GameObject objButtonEnhance;
    public GameObject objButtonUpgradeStar;
    public GameObject objButtonUpgradeLevel;
    public GameObject objButtonLimitBreak;
    public GameObject objButtonHeroUpgrade;
    public GameObject objButtonBuy;

    public TextMeshProUGUI marketPrice;
    public TextMeshProUGUI equipmentLevel;

    public GameObject enhanceLocked;
    public GameObject upgradeStarLocked;
    public GameObject upgradeLevelLocked;
    public GameObject upgradeHeroLocked;
    public GameObject placeGemLocked;
    public GameObject limitBreakLocked;

    // select other equipment
    public GameObject objGroupEquipments;
    public HeroEquipmentSlot slotHelmet;
    public HeroEquipmentSlot slotArmor;
    public HeroEquipmentSlot slotWeapon;
    public HeroEquipmentSlot slotRiding;
    public HeroEquipmentSlot slotBoots;
    public HeroEquipmentSlot slotGloves;
    /// <summary>
    /// Arrow whose y and z follow the slot of the current piece while its x stays fixed.
    /// </summary>
    public GameObject objArrowSelect;

    private Equipment equipment;
    private HeroAttributes attributes;
    /// <summary>
    /// Pieces used to compute the set bonus text: either the caller's list, a one-item list holding
    /// the current piece, or the non-empty pieces worn by _hero.
    /// </summary>
    private List<Equipment> setEquips;
    /// <summary>
    /// Hero that owns the piece, passed to every network request; 0 in both market modes.
    /// </summary>
    private int _heroId;
    /// <summary>
    /// When true, Refresh hides every action button, ShowAttachGem does nothing and an empty hero
    /// slot opens no picker.
    /// </summary>
    private bool isViewOnly;

    private HeroModel _hero;
    /// <summary>
    /// Called when the attached hero turns out to have no equipment left, so the caller can close
    /// the panel.
    /// </summary>
    private System.Action _onClose;

    // replace-specific
    private Action<int> _onReplace;

    // market-specific
    private Action _onSell;
    private Action _onBuy;

    /// <summary>
    /// Opens the panel for a hero's piece. The fields are set before RefreshEquipment because
    /// Refresh reads _heroId and isViewOnly; the replace button appears only when a replace
    /// callback is given.
    /// </summary>
    public void ShowEquipment(Equipment equip, HeroAttributes attributes, List<Equipment> set, int heroId, bool viewOnly, Action<int> onReplace) {
        _heroId = heroId;
        isViewOnly = viewOnly;
        _onReplace = onReplace;
        objButtonReplace.SetActive(_onReplace != null);
        objButtonBuy.SetActive(false);
        buttonSell.gameObject.SetActive(false);
        objButtonHeroUpgrade.SetActive(false);
        RefreshEquipment(equip, attributes, set);
        objGroupEquipments.SetActive(false);
    }

    /// <summary>
    /// Opens the panel for selling from the market. The sell button is enabled only at player level
    /// 10 or above; at level 9 it stays visible but disabled and the level hint is shown.
    /// </summary>
    public void ShowMarketSell(Equipment equip, HeroAttributes attributes, Action onSell) {
        _heroId = 0;
        isViewOnly = true;
        _onSell = onSell;
        objButtonBuy.SetActive(false);
        buttonSell.gameObject.SetActive(true);
        bool enable = GameFlow.Instance.ClientModel.GameModel.Level >= 10;
        buttonSell.SetEnableButton(enable);
        objSellRequireLevel.SetActive(!enable);
        objButtonReplace.SetActive(false);
        // Refresh runs first; the action buttons are then switched off so they stay hidden
        // whatever it chose.
        RefreshEquipment(equip, attributes, null);
        objButtonEnhance.SetActive(false);
        objButtonUpgradeStar.SetActive(false);
        objButtonUpgradeLevel.SetActive(false);
        objButtonLimitBreak.SetActive(false);
        objButtonHeroUpgrade.SetActive(false);
        objGroupEquipments.SetActive(false);
    }

    /// <summary>
    /// Opens the panel for buying from the market, showing the formatted price with the buy button
    /// and hiding every other action.
    /// </summary>
    public void ShowMarketBuy(Equipment equip, HeroAttributes attributes, int price, Action onBuy) {
        _heroId = 0;
        isViewOnly = true;
        _onBuy = onBuy;
        marketPrice.text = Utility.StringHelper.FormatNumberDecimal(price);
        objButtonBuy.SetActive(true);
        buttonSell.gameObject.SetActive(false);
        objButtonReplace.SetActive(false);
        RefreshEquipment(equip, attributes, null);
        objButtonEnhance.SetActive(false);
        objButtonUpgradeStar.SetActive(false);
        objButtonLimitBreak.SetActive(false);
        objButtonUpgradeLevel.SetActive(false);
        objButtonHeroUpgrade.SetActive(false);
        objGroupEquipments.SetActive(false);
    }

    /// <summary>
    /// Resets the stored piece, hero and callbacks so a reused panel starts without state from its
    /// last mode; _onClose and attributes are left as they were.
    /// </summary>
    public void Clean() {
        _onReplace = null;
        _onBuy = null;
        _onSell = null;
        equipment = null;
        setEquips = null;
        _heroId = 0;
        isViewOnly = false;
        _hero = null;
    }

    /// <summary>
    /// Attaches a hero so the slot group can switch pieces. RefreshHeroEquipments runs before the
    /// group is shown and may call onClose straight away if the hero wears nothing.
    /// </summary>
    public void ShowHeroEquipments(HeroModel hero, System.Action onClose) {
        _hero = hero;
        _onClose = onClose;
        RefreshHeroEquipments();
        if (!objGroupEquipments.activeInHierarchy) {
            objGroupEquipments.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the next worn piece starting at slot. With no hero, or one with nothing equipped, it
    /// closes through _onClose instead.
    /// </summary>
    public void ShowNextHeroEquipment(int slot) {
        if (_hero == null || _hero.IsNoEquipment()) {
            _onClose();
        }
        else {
            // Rebuilds setEquips from the hero's current pieces, which RefreshEquipment below
            // receives.
            RefreshHeroEquipments();
            List<Equipment> listEquips = new List<Equipment>();
            Equipment equipment;
            HeroAttributes equipAttributes;
            // Steps through slots with UIHelper.GetNextEquipSlot until one holds non-empty
            // equipment; the loop ends only when such a slot is reached, so it relies on the hero
            // wearing something.
            while (true) {
                equipment = null;
                equipAttributes = null;
                listEquips.Clear();
                UIHelper.GetChangeEquipmentInfo(_hero, slot, out equipment, out equipAttributes, listEquips);
                if (!equipment.IsEmpty) {
                    break;
                }
                slot = UIHelper.GetNextEquipSlot(slot);
            }
            RefreshEquipment(equipment, equipAttributes, setEquips);
        }
    }

    /// <summary>
    /// Called when a hero slot is picked. A filled slot is shown directly; an empty one, when
    /// editing is allowed, opens an inventory grid of the candidates that GetChangeEquipmentInfo
    /// put into listEquips.
    /// </summary>
    public void ShowEquipment(int slot) {
        Equipment equipment = null;
        HeroAttributes equipAttributes = null;
        List<Equipment> listEquips = new List<Equipment>();
        UIHelper.GetChangeEquipmentInfo(_hero, slot, out equipment, out equipAttributes, listEquips);
        if (!equipment.IsEmpty) {
            RefreshEquipment(equipment, equipAttributes, setEquips);
        } else if (!isViewOnly) {
            GameUI.Instance.ShowUIWithOverlayBackgroundAsync<InventoryGridEquipmentUI>("UI/InventoryGridUI", delegate (InventoryGridEquipmentUI inventoryGridUI) {
                inventoryGridUI.SetTitle(UIHelper.EquipmentType(slot).ToUpper());
                inventoryGridUI.Show(listEquips, delegate (Equipment selectedEquip) {
                    if (selectedEquip != null) {
                        // Equips the chosen piece on the hero; on success the slot info is fetched
                        // again so the panel shows the newly worn piece before the grid closes.
                        GameFlow.Instance.NET_EquipmentUse(selectedEquip.Id, _hero.Id, false, delegate (bool success) {
                            if (success) {
                                RefreshHeroEquipments();
                                UIHelper.GetChangeEquipmentInfo(_hero, slot, out equipment, out equipAttributes, listEquips);
                                RefreshEquipment(equipment, equipAttributes, setEquips);
                                inventoryGridUI.Close();
                            }
                        });
                    }
                }, delegate () {
                    GameUI.Instance.ReleaseUI(inventoryGridUI, true);
                });
            });
        }
    }

    /// <summary>
    /// Stores the piece, its attributes and its set list, then redraws. With no set list the piece
    /// forms a one-item set, so the set text counts only itself.
    /// </summary>
    public void RefreshEquipment(Equipment equip, HeroAttributes attr, List<Equipment> set) {
        equipment = equip;
        attributes = attr;
        setEquips = set;
        if (setEquips == null) {
            setEquips = new List<Equipment>();
            setEquips.Add(equip);
        }
        Refresh();
    }

    /// <summary>
    /// Passes the current piece's type to the replace callback; the button that calls this is shown
    /// only when ShowEquipment received a callback.
    /// </summary>
    public void ShowReplace() {
        _onReplace(equipment.EquipmentType);
    }

    public void ConfirmSell() {
        _onSell();
    }

    public void ConfirmBuy() {
        _onBuy();
    }

    /// <summary>
    /// Level upgrade, gated by feature 1 (the same id OnSwitch ties to upgradeLevelLocked). When
    /// locked, a message offers one action that opens the research screen on its equipment tab;
    /// closing that screen releases it and cancels the message.
    /// </summary>
    public void ShowUpgradeLevel() {
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        if (clientModel.IsGameFeatureLocked(1)) {
            string strActionOpen = TextData.getClientText(118);
            GameUI.Instance.ShowMessageAction(TextData.getClientText(89), TextData.getClientText(131),
                                              messageUI => messageUI.SetNameActions(new string[]{strActionOpen}),
                                              (actionUI, idx) => {
                GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ResearchCategoriesUI>("UI/ResearchCategoriesUI", researchCategoryUI => {
                    researchCategoryUI.ShowTabEquip(() => {
                        GameUI.Instance.ReleaseUI(researchCategoryUI, false);
                        actionUI.Cancel();
                    });
                });
            });
        }
        else {
            // A piece already at DataHelper.EquipmentLevelMax gets a capped message instead of the
            // upgrade panel.
            if (DataHelper.EquipmentLevelMax(equipment) == equipment.Level) {
                string levelCapped = TextData.getClientText(132);
                GameUI.Instance.ShowMessage(TextData.getClientText(89), levelCapped, null);
            }
            else {
                GameUI.Instance.ShowUIWithOverlayBackgroundAsync<EquipmentUpgradeUI>("UI/EquipmentUpgradeUI", upgradeLevelUI => {
                    // The upgrade panel supplies the target level; after a successful request both
                    // that panel and this one redraw, and the upgrade panel stays open for further
                    // levels.
                    upgradeLevelUI.ShowUpgrade(equipment, toLevel => {
                        GameFlow.Instance.NET_EquipmentLevelUp(equipment.Id, toLevel, _heroId, success => {
                            if (success) {
                                upgradeLevelUI.Refresh();
                                this.Refresh();
                            }
                        });
                    }, () => {
                        GameUI.Instance.ReleaseUI(upgradeLevelUI, true);
                    });
                });
            }
        }
    }

    /// <summary>
    /// Quality enhancement, gated by feature 3 with the same research-screen prompt as the other
    /// actions.
    /// </summary>
    public void ShowEnhanceQuality() {
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        if (clientModel.IsGameFeatureLocked(3)) {
            string strActionOpen = TextData.getClientText(118);
            GameUI.Instance.ShowMessageAction(TextData.getClientText(90), TextData.getClientText(131),
                                              messageUI => messageUI.SetNameActions(new string[]{strActionOpen}),
                                              (actionUI, idx) => {
                GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ResearchCategoriesUI>("UI/ResearchCategoriesUI", researchCategoryUI => {
                    researchCategoryUI.ShowTabEquip(() => {
                        GameUI.Instance.ReleaseUI(researchCategoryUI, false);
                        actionUI.Cancel();
                    });
                });
            });
        }
        else {
            // The current quality's MaxLevel is the level the piece must reach first. For example,
            // if MaxLevel is 30 and the piece is at level 25, the message names 30 and no panel
            // opens; at level 30 the panel opens.
            QualityInfo qualityInfo = QualityInfo.mapInfo[equipment.Quality];
            if (qualityInfo.MaxLevel > equipment.Level) {
                string message = TextData.getClientText(386, qualityInfo.MaxLevel);
                GameUI.Instance.ShowMessage(TextData.getClientText(90), message, null);
            }
            else {
                GameUI.Instance.ShowUIWithOverlayBackgroundAsync<EquipmentEnhanceQualityUI>("UI/EquipmentEnhanceQualityUI", enhanceUI => {
                    enhanceUI.ShowEnhanceQuality(equipment, () => {
                        // Requests exactly one quality step above the current value; on success
                        // the enhance panel closes and this panel redraws.
                        GameFlow.Instance.NET_EquipmentEnhanceQuality(equipment.Id, equipment.Quality + 1, _heroId, success => {
                            if (success) {
                                enhanceUI.Close();
                                this.Refresh();
                            }
                        });
                    }, () => {
                        GameUI.Instance.ReleaseUI(enhanceUI, true);
                    });
                });
            }
        }
    }

    /// <summary>
    /// Star upgrade, gated by feature 2. No star cap is checked here; Refresh hides the button once
    /// Star reaches 5.
    /// </summary>
    public void ShowUpgradeStar() {
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        if (clientModel.IsGameFeatureLocked(2)) {
            string strActionOpen = TextData.getClientText(118);
            GameUI.Instance.ShowMessageAction(TextData.getClientText(91), TextData.getClientText(131),
                                              messageUI => messageUI.SetNameActions(new string[]{strActionOpen}),
                                              (actionUI, idx) => {
                GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ResearchCategoriesUI>("UI/ResearchCategoriesUI", researchCategoryUI => {
                    researchCategoryUI.ShowTabEquip(() => {
                        GameUI.Instance.ReleaseUI(researchCategoryUI, false);
                        actionUI.Cancel();
                    });
                });
            });
        }
        else {
            GameUI.Instance.ShowUIWithOverlayBackgroundAsync<EquipmentUpgradeStarUI>("UI/EquipmentUpgradeStarUI", upgradeStarUI => {
                upgradeStarUI.ShowUpgradeStar(equipment, () => {
                    // Requests one star above the current value; the star panel stays open and
                    // redraws after a successful request.
                    GameFlow.Instance.NET_EquipmentPromote(equipment.Id, equipment.Star + 1, _heroId, success => {
                        if (success) {
                            upgradeStarUI.Refresh();
                            this.Refresh();
                        }
                    });
                }, () => {
                    GameUI.Instance.ReleaseUI(upgradeStarUI, true);
                });
            });
        }
    }

    /// <summary>
    /// Handles a click on gem slot index 0, 1 or 2. View-only panels ignore it; otherwise feature 4
    /// gates it with the research-screen prompt.
    /// </summary>
    public void ShowAttachGem(int index) {
        if (isViewOnly) {
            return;
        }
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        if (clientModel.IsGameFeatureLocked(4)) {
            string strActionOpen = TextData.getClientText(118);
            GameUI.Instance.ShowMessageAction(TextData.getClientText(92), TextData.getClientText(131),
                                              messageUI => messageUI.SetNameActions(new string[]{strActionOpen}),
                                              (actionUI, idx) => {
                GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ResearchCategoriesUI>("UI/ResearchCategoriesUI", researchCategoryUI => {
                    researchCategoryUI.ShowTabEquip(() => {
                        GameUI.Instance.ReleaseUI(researchCategoryUI, false);
                        actionUI.Cancel();
                    });
                });
            });
        }
        else {
            if (isViewOnly) {
                return;
            }
            // Index 1 reads Geme2, index 2 reads Geme3, and any other index falls back to Geme1.
            int gemId = equipment.Geme1;
            if (index == 1) {
                gemId = equipment.Geme2;
            }
            else if (index == 2) {
                gemId = equipment.Geme3;
            }
            // Sockets are numbered from 1, so index 0 is socket 1 and index 2 is socket 3.
            int socketId = 1 + index;
            // A value of zero or more means the socket is open (zero empty, above zero holding
            // that gem), so the gem panel opens; a negative value means the socket is still closed
            // and the make-hole panel opens.
            if (gemId >= 0) {
                GameUI.Instance.ShowUIWithOverlayBackgroundAsync<InventoryGridGemUI>("UI/EquipmentAttachGemUI", attachGemUI => {
                    attachGemUI.Show(gemId, 6, attachId => {
                        // The first callback places the chosen gem into this socket; the panel
                        // closes and this panel redraws on success.
                        GameFlow.Instance.NET_EquipmentPlaceGem(equipment.Id, attachId, _heroId, socketId, success => {
                            if (success) {
                                attachGemUI.Close();
                                this.Refresh();
                            }
                        });
                    }, () => {
                        // The second callback levels up the gem in the slot; with fewer than 2
                        // copies in the inventory, for example 1, it only shows a message and
                        // sends no request.
                        int count = GameFlow.Instance.ClientModel.Inventory.GetGemCount(gemId);
                        if (count < 2) {
                            GameUI.Instance.ShowMessage(TextData.getClientText(105), TextData.getClientText(133), null);
                        }
                        else {
                            GameFlow.Instance.NET_LevelUpGem(gemId, 1, _heroId, equipment.Id, success => {
                                if (success) {
                                    attachGemUI.Close();
                                    this.Refresh();
                                }
                            });
                        }
                    }, () => {
                        GameUI.Instance.ReleaseUI(attachGemUI, true);
                    });
                });
            }
            else {
                // Counts the hole-making items the player holds so the make-hole panel can show
                // them; the count is taken once, before the panel opens.
                int materials = GameFlow.Instance.ClientModel.Inventory.GetItemCount(ItemID.Hole);
                GameUI.Instance.ShowUIWithOverlayBackgroundAsync<EquipmentMakeHoleUI>("UI/EquipmentMakeHoleUI", makeHoleUI => {
                    // In this panel the first callback closes it and the second confirms the
                    // unlock, the reverse of the other panels here.
                    makeHoleUI.ShowMakeSlot(socketId, materials, () => {
                        GameUI.Instance.ReleaseUI(makeHoleUI, true);
                    }, () => {
                        GameFlow.Instance.NET_EquipmentUnlockSocket(equipment.Id, socketId, _heroId, success => {
                            if (success) {
                                this.Refresh();
                                makeHoleUI.Close();
                            }
                        });
                    });
                });
            }
        }
    }

    /// <summary>
    /// Limit break, gated by feature 7. A piece below level 50 gets a not-ready message, and one
    /// whose level max is already 60 gets a reached-max message; only the rest open the panel.
    /// </summary>
    public void ShowLimitBreak() {
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        if (clientModel.IsGameFeatureLocked(7)) {
            string strActionOpen = TextData.getClientText(118);
            GameUI.Instance.ShowMessageAction(TextData.getClientText(93), TextData.getClientText(131),
                                              messageUI => messageUI.SetNameActions(new string[]{strActionOpen}),
                                              (actionUI, idx) => {
                GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ResearchCategoriesUI>("UI/ResearchCategoriesUI", researchCategoryUI => {
                    researchCategoryUI.ShowTabEquip(() => {
                        GameUI.Instance.ReleaseUI(researchCategoryUI, false);
                        actionUI.Cancel();
                    });
                });
            });
        }
        else {
            if (equipment.Level < 50) {
                string strLevelNotReady = TextData.getClientText(167);
                GameUI.Instance.ShowMessage(TextData.getClientText(93), strLevelNotReady, null);
            }
            else if (DataHelper.EquipmentLevelMax(equipment) == 60) {
                // reach max
                string strMaxLevel = TextData.getClientText(168);
                GameUI.Instance.ShowMessage(TextData.getClientText(93), strMaxLevel, null);
            }
            else {
                GameUI.Instance.ShowUIWithOverlayBackgroundAsync<EquipmentLimitBreakUI>("UI/EquipmentLimitBreakUI", upgradeUI => {
                    // The panel reports the piece, its owner (the attached hero's id, or 0 without
                    // one), the chosen materials and a rare-purple flag; nothing is sent when no
                    // material is chosen.
                    upgradeUI.Show(equipment, _hero != null ? _hero.Id : 0, (equipId, ownerId, materials, isRarePurple) => {
                        if (materials.Count > 0) {
                            // Rare purple material needs a confirm message first; its request runs
                            // only from that message's action, and the message is cancelled after
                            // a successful request.
                            if (isRarePurple) {
                                // warn before upgrade purple rare
                                string strPurpleRare = TextData.getClientText(169);
                                GameUI.Instance.ShowMessageAction(TextData.getClientText(93), strPurpleRare,
                                                                  actionUI => {
                                    actionUI.SetNameActions(new string[]{TextData.getClientText(93)});
                                    actionUI.SetNameCancel(TextData.getClientText(308));
                                },
                                                                  (actionUI, actionIdx) => {
                                    GameFlow.Instance.NET_EquipmentLimitBreak(equipId, ownerId, materials, success => {
                                        if (success) {
                                            Refresh();
                                            upgradeUI.Refresh();
                                            actionUI.Cancel();
                                        }
                                    });
                                });
                            }
                            else {
                                GameFlow.Instance.NET_EquipmentLimitBreak(equipId, ownerId, materials, success => {
                                    if (success) {
                                        Refresh();
                                        upgradeUI.Refresh();
                                    }
                                });
                            }
                        }
                    }, () => {
                        GameUI.Instance.ReleaseUI(upgradeUI, true);
                    });
                });
            }
        }
    }

    /// <summary>
    /// Special hero upgrade, gated by feature 5. A piece below level 31 gets a message naming 31,
    /// so level 30 is refused and 31 opens the panel.
    /// </summary>
    public void ShowSpecialHeroUpgrade() {
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        if (clientModel.IsGameFeatureLocked(5)) {
            string strActionOpen = TextData.getClientText(118);
            GameUI.Instance.ShowMessageAction(TextData.getClientText(379), TextData.getClientText(131),
                                              messageUI => messageUI.SetNameActions(new string[]{strActionOpen}),
                                              (actionUI, idx) => {
                GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ResearchCategoriesUI>("UI/ResearchCategoriesUI", researchCategoryUI => {
                    researchCategoryUI.ShowTabEquip(() => {
                        GameUI.Instance.ReleaseUI(researchCategoryUI, false);
                        actionUI.Cancel();
                    });
                });
            });
        }
        else {
            if (equipment.Level < 31) {
                string strNotEnoughLevel = TextData.getClientText(386, 31);
                GameUI.Instance.ShowMessage(TextData.getClientText(379), strNotEnoughLevel, null);
            }
            else {
                GameUI.Instance.ShowUIWithOverlayBackgroundAsync<EquipmentSpecialUpgradeUI>("UI/EquipmentSpecialUpgradeUI", upgradeUI => {
                    upgradeUI.Show(equipment, attributes, _heroId, (materialCount, perHeroId, cash, options) => {
                        // The four option values are read from indexes 0 to 3, so the panel must
                        // supply at least four.
                        GameFlow.Instance.NET_PerEquipUpgrade(equipment.Id, _heroId, materialCount, perHeroId, options[0], options[1], options[2], options[3], cash, response => {
                            // Success means the request went through; IsActionSuccess false means
                            // the upgrade itself did not take, which is shown as a notice after
                            // the redraw.
                            if (response.Success) {
                                this.Refresh();
                                upgradeUI.RefreshDefault();
                                if (!response.IsActionSuccess) {
                                    string strNotice = TextData.getClientText(381);
                                    GameUI.Instance.ShowMessage(TextData.getClientText(379), strNotice, null);
                                }
                            }
                        });
                    }, isRevert => {
                        // Keeps or reverts the pending upgrade result as the panel asks, then
                        // redraws both panels on success.
                        GameFlow.Instance.NET_PerEquipConfirmResult(equipment.Id, _heroId, isRevert, success => {
                            if (success) {
                                this.Refresh();
                                upgradeUI.RefreshDefault();
                            }
                        });
                    }, () => {
                        this.Refresh();
                    }, () => {
                        GameUI.Instance.ReleaseUI(upgradeUI, true);
                    });
                });
            }
        }
    }

    /// <summary>
    /// Opens the quality info panel for the kind of the current piece.
    /// </summary>
    public void ShowQualityEquipmentInfo() {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<EquipmentQualityInfoUI>("UI/EquipmentQualityInfoUI", qualityInfoUI => {
            qualityInfoUI.ShowInfo(equipment.EquipmentInfo.Kind, () => {
                GameUI.Instance.ReleaseUI(qualityInfoUI, true);
            });
        });
    }

    /// <summary>
    /// Redraws every part of the panel from equipment, attributes, setEquips, _heroId, isViewOnly
    /// and _hero, so those must be set first.
    /// </summary>
    public void Refresh() {
        UIHelper.SetEquipmentName(titleName, equipment);
        equipCell.ShowEquipment(equipment, _heroId, false);

        int kind = equipment.EquipmentInfo.Kind;
        // The set name comes from the kind entry of the piece, shown in upper case.
        ClothesKindInfo clothesKind = ClothesKindInfo.mapInfo[kind];
        equipSetName.text = clothesKind.Name.ToUpper();

        UIHelper.SetEquipmentSet(equipSetAll, equipSetEffect, equipment, setEquips);

        // quality
        equipQuality.sprite = UIHelper.GetEquipmentQuality(equipment.Quality);
        // Quality 5 is the top: the enhance button hides and the max marker shows.
        objButtonEnhance.SetActive(!isViewOnly && equipment.Quality < 5);
        objQualityMax.SetActive(equipment.Quality == 5);
        // The entry for the current quality gives the level needed before the next enhancement;
        // the text is only rewritten below quality 5, so at quality 5 it keeps its last value.
        QualityInfo nextQualityInfo = QualityInfo.mapInfo[equipment.Quality];
        if (equipment.Quality < 5) {
            equipQualityLevel.text = string.Format(TextData.getClientText(203), nextQualityInfo.MaxLevel);
        }
        // starPower
        objButtonUpgradeStar.SetActive(!isViewOnly && equipment.Star < 5);

        // level
        int levelMax = DataHelper.EquipmentLevelMax(equipment);
        // The level button hides only when both quality is 5 and level is 60 or more; for example
        // quality 5 at level 59 still shows it.
        objButtonUpgradeLevel.SetActive(!isViewOnly && (equipment.Quality < 5 || equipment.Level < 60));
        objButtonLimitBreak.SetActive(!isViewOnly && equipment.Level < 60);
        // Shows the level cap from DataHelper.EquipmentLevelMax, not the current level.
        equipmentLevel.text = string.Format(TextData.getClientText(204), levelMax);

        // gems
        bool hasGem = equipment.Geme1 > 0 || equipment.Geme2 > 0 || equipment.Geme3 > 0;
        objGems.SetActive(hasGem);
        objGemNone.SetActive(!hasGem);

        // gem slot_1
        equipGemSlots[0].sprite = equipment.Geme1 >= 0 ? spriteSlotUnlocked : spriteSlotLocked;
        equipGems[0].gameObject.SetActive(equipment.Geme1 > 0);
        effectGems[0].gameObject.SetActive(equipment.Geme1 > 0);
        if (equipment.Geme1 > 0) {
            equipGems[0].sprite = UIHelper.GetGemIcon(equipment.Geme1);
            TextMeshProUGUI[] effectTextList = effectGems[0].GetComponentsInChildren<TextMeshProUGUI>();
            UIHelper.SetGemEffectInfo(equipment.Geme1, effectTextList[0], effectTextList[1]);
        }
        // gem slot_2
        equipGemSlots[1].sprite = equipment.Geme2 >= 0 ? spriteSlotUnlocked : spriteSlotLocked;
        equipGems[1].gameObject.SetActive(equipment.Geme2 > 0);
        effectGems[1].gameObject.SetActive(equipment.Geme2 > 0);
        if (equipment.Geme2 > 0) {
            equipGems[1].sprite = UIHelper.GetGemIcon(equipment.Geme2);
            TextMeshProUGUI[] effectTextList = effectGems[1].GetComponentsInChildren<TextMeshProUGUI>();
            UIHelper.SetGemEffectInfo(equipment.Geme2, effectTextList[0], effectTextList[1]);
        }
        // gem slot_3
        equipGemSlots[2].sprite = equipment.Geme3 >= 0 ? spriteSlotUnlocked : spriteSlotLocked;
        equipGems[2].gameObject.SetActive(equipment.Geme3 > 0);
        effectGems[2].gameObject.SetActive(equipment.Geme3 > 0);
        if (equipment.Geme3 > 0) {
            equipGems[2].sprite = UIHelper.GetGemIcon(equipment.Geme3);
            TextMeshProUGUI[] effectTextList = effectGems[2].GetComponentsInChildren<TextMeshProUGUI>();
            UIHelper.SetGemEffectInfo(equipment.Geme3, effectTextList[0], effectTextList[1]);
        }

        // special hero
        objButtonHeroUpgrade.SetActive(!isViewOnly);
        // PerHeroId 0 shows the none marker and a value above zero shows the detail; a negative
        // value would hide both.
        objHeroNone.SetActive(equipment.PerHeroId == 0);
        objHeroEquip.SetActive(equipment.PerHeroId > 0);
        if (equipment.PerHeroId > 0) {
            equipPerfectLevel.text = string.Format("{0}: {1}", TextData.getClientText(376), equipment.PerLevel);
            equipPerHeroDetail.Show(equipment, attributes.PerEffectWithHero, attributes.PerEffectWithoutHero, _heroId);
        }

        // select equipment
        if (_hero != null) {
            RefreshHeroEquipments();
        }

        // move arrow
        Vector3 localPosition = Vector3.zero;
        if (equipment.EquipmentInfo.Type == ClothesKindInfo.ClothesKind.HELMET) {
            localPosition = slotHelmet.transform.localPosition;
        }
        if (equipment.EquipmentInfo.Type == ClothesKindInfo.ClothesKind.ARMOR) {
            localPosition = slotArmor.transform.localPosition;
        }
        if (equipment.EquipmentInfo.Type == ClothesKindInfo.ClothesKind.GLOVES) {
            localPosition = slotGloves.transform.localPosition;
        }
        if (equipment.EquipmentInfo.Type == ClothesKindInfo.ClothesKind.WEAPON) {
            localPosition = slotWeapon.transform.localPosition;
        }
        if (equipment.EquipmentInfo.Type == ClothesKindInfo.ClothesKind.PANTS) {
            localPosition = slotBoots.transform.localPosition;
        }
        if (equipment.EquipmentInfo.Type == ClothesKindInfo.ClothesKind.RADING) {
            localPosition = slotRiding.transform.localPosition;
        }
        localPosition.x = objArrowSelect.transform.localPosition.x;
        objArrowSelect.transform.localPosition = localPosition;
    }

    /// <summary>
    /// Closes through _onClose when there is no hero or every one of the six slots is null or
    /// empty. Otherwise it redraws the six slot views and rebuilds setEquips from the non-empty
    /// pieces in the order helmet, armor, weapon, riding, gloves, boots.
    /// </summary>
    private void RefreshHeroEquipments() {
        if (_hero == null
            || ((_hero.Helmet == null || _hero.Helmet.IsEmpty) && (_hero.Armor == null || _hero.Armor.IsEmpty)
                && (_hero.Weapon == null || _hero.Weapon.IsEmpty) && (_hero.Riding == null || _hero.Riding.IsEmpty)
                && (_hero.Gloves == null || _hero.Gloves.IsEmpty) && (_hero.Boots == null || _hero.Boots.IsEmpty))) {
            _onClose();
        }
        else {
            slotHelmet.ShowEquip(_hero.Helmet, _heroId, isViewOnly);
            slotArmor.ShowEquip(_hero.Armor, _heroId, isViewOnly);
            slotWeapon.ShowEquip(_hero.Weapon, _heroId, isViewOnly);
            slotRiding.ShowEquip(_hero.Riding, _heroId, isViewOnly);
            slotGloves.ShowEquip(_hero.Gloves, _heroId, isViewOnly);
            slotBoots.ShowEquip(_hero.Boots, _heroId, isViewOnly);
            // A new list is made each time, so a list passed in earlier through RefreshEquipment
            // is replaced, not changed.
            setEquips = new List<Equipment>();
            if (!_hero.Helmet.IsEmpty) {
                setEquips.Add(_hero.Helmet);
            }
            if (!_hero.Armor.IsEmpty) {
                setEquips.Add(_hero.Armor);
            }
            if (!_hero.Weapon.IsEmpty) {
                setEquips.Add(_hero.Weapon);
            }
            if (!_hero.Riding.IsEmpty) {
                setEquips.Add(_hero.Riding);
            }
            if (!_hero.Gloves.IsEmpty) {
                setEquips.Add(_hero.Gloves);
            }
            if (!_hero.Boots.IsEmpty) {
                setEquips.Add(_hero.Boots);
            }
        }
    }

    /// <summary>
    /// Runs only on activation and re-reads the six feature locks each time, so overlays reflect
    /// features unlocked since the panel was last open; the ids match those checked by the action
    /// methods.
    /// </summary>
    protected override void OnSwitch(bool active) {
        if (!active) {
            return;
        }
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        enhanceLocked.SetActive(clientModel.IsGameFeatureLocked(3));
        upgradeStarLocked.SetActive(clientModel.IsGameFeatureLocked(2));
        upgradeLevelLocked.SetActive(clientModel.IsGameFeatureLocked(1));
        upgradeHeroLocked.SetActive(clientModel.IsGameFeatureLocked(5));
        placeGemLocked.SetActive(clientModel.IsGameFeatureLocked(4));
        limitBreakLocked.SetActive(clientModel.IsGameFeatureLocked(7));
    }
}
