/*
 * Shows the player's heroes in a two-column table, where row r holds list entries 2r and 2r+1.
 * Reload copies the heroes out of the client model's hero map, lets the caller adjust the list,
 * sorts it by the current filter and reloads the table. It also records the map's Version, so
 * OnUIActive and ListHeroesChanged rebuild only when the map has changed. Tapping a cell either
 * hands its hero to the select callback or opens a detail dialog. The loyalty, slot and equipment
 * actions open child dialogs that send a request and redraw the visible rows on success.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;
using System.Collections;
using System.Collections.Generic;
using System;
using Utility;
using TMPro;

public class HeroListUI : UIController, ITableViewDataSource
{
    /// <summary>
    /// Sort modes: Show assigns the mode straight to filter.value, so each constant is also the
    /// dropdown option index; SortHeroes switches on it and each row receives it for display.
    /// </summary>
    public const int FILTER_POWER = 0;
    public const int FILTER_LEVEL = 1;
    public const int FILTER_AGE = 2;
    public const int FILTER_INT_STR = 3;
    public const int FILTER_INT = 4;
    public const int FILTER_STR = 5;
    public const int FILTER_AGI = 6;
    public const int FILTER_SOLDIER = 7;

    public HeroListRow m_cellPrefab;
    public TableView m_tableView;
    public TMP_Dropdown filter;
    public Image filterIcon;
    public Toggle[] togglesView;

    /// <summary>
    /// Heroes in table order, two per row. When isShowEmptyFirstCell is set, index 0 holds null.
    /// OnUIRemoved sets it to null until the next Show rebuilds it.
    /// </summary>
    List<HeroModel> listSortedHeroes;
    /// <summary>
    /// Set just before Show assigns filter.value, so the OnFilterChanged call that assignment may
    /// raise is ignored once. SortHeroes clears it again, so an assignment that raises no event
    /// does not swallow the user's next real change.
    /// </summary>
    bool filterUpdated = false;
    int currentFilter;
    /// <summary>
    /// Select callback; when null, tapping a hero opens its detail dialog instead, and Show opens
    /// this dialog without animation.
    /// </summary>
    System.Action<HeroModel> _onSelectHero;
    System.Action<List<HeroModel>> _updateListBeforeShow;
    DialogAnim dialogAnim;
    /// <summary>
    /// Index into togglesView of the active tab, passed to every row. ShowHeroDetail checks it for
    /// the value 3. It is kept across Show calls and reset to 0 only by OnUIRemoved.
    /// </summary>
    int viewMode = 0;
    /// <summary>
    /// Hero map Version seen by the last Reload; 0 means nothing has been loaded yet and disables
    /// the version checks in OnUIActive and ListHeroesChanged.
    /// </summary>
    int versionHeroes = 0;

    bool isShowEmptyFirstCell = false;
    /// <summary>
    /// Set when the swap flow in ChangeEquipment unequips instead of replacing; read when the
    /// inventory grid closes to decide whether the equipment view closes too.
    /// </summary>
    bool isEquipmentRemoved = false;

    /// <summary>
    /// Maps a flat list index to its half of a row: index 5 gives row 2, and because 5 is odd, the
    /// right cell.
    /// </summary>
    public HeroListCell GetHeroCell(int index)
    {
        int row = index / 2;
        HeroListRow cell = m_tableView.GetCellAtRow(row) as HeroListRow;
        if (index % 2 != 0)
        {
            return cell.rightCell;
        }
        else
        {
            return cell.leftCell;
        }
    }

    /// <summary>
    /// Without a select callback the dialog is shown instantly with ShowInstantlyAndHideNoAnim,
    /// otherwise with PlayShow; then the sort mode is applied, the remembered tab reselected and
    /// the list rebuilt.
    /// </summary>
    public void Show(int sortMode, System.Action onClose, System.Action<HeroModel> onSelectHero = null, System.Action<List<HeroModel>> updateListBeforeShow = null, bool showEmptyFirstCell  = false)
    {
        _onSelectHero = onSelectHero;
        _updateListBeforeShow = updateListBeforeShow;
        isShowEmptyFirstCell = showEmptyFirstCell;

        if (_onSelectHero == null)
        {
            dialogAnim.ShowInstantlyAndHideNoAnim(onClose);
        }
        else
        {
            dialogAnim.PlayShow(onClose);
        }

        filterUpdated = true;
        filter.value = sortMode;
        currentFilter = sortMode;
        // Only the toggle at viewMode is touched. If it is already on, OnTabChanged is called
        // directly, because assigning an unchanged isOn raises no change event; otherwise it is
        // switched on.
        for (int i = 0; i < togglesView.Length; i++)
        {
            if (i != viewMode)
                continue;

            if (togglesView[i].isOn)
                OnTabChanged(togglesView[i]);
            else
                togglesView[i].isOn = true;
            break;
        }

        // Runs after currentFilter is set, so the new list is sorted by the requested mode.
        Reload();
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    /// <summary>
    /// A toggle turning on gets its highlighted sprite, and its position in togglesView becomes
    /// viewMode; visible rows are redrawn only when the mode actually changes. A toggle turning off
    /// gets its disabled sprite.
    /// </summary>
    public void OnTabChanged(Toggle toggle)
    {
        if (toggle.isOn)
        {
            toggle.image.sprite = toggle.spriteState.highlightedSprite;
            for (int i = 0; i < togglesView.Length; i++)
            {
                if (togglesView[i] != toggle)
                    continue;

                if (viewMode != i)
                {
                    viewMode = i;
                    m_tableView.ReloadVisible();
                }

                break;
            }
        }
        else
        {
            toggle.image.sprite = toggle.spriteState.disabledSprite;
        }
    }

    public void OnFilterChanged()
    {
        if (filterUpdated)
        {
            filterUpdated = false;
            return;
        }
        if (currentFilter != filter.value)
        {
            currentFilter = filter.value;
            // The null placeholder is taken out before sorting because every comparer dereferences
            // its heroes; SortHeroes inserts it again at index 0.
            if (isShowEmptyFirstCell && listSortedHeroes.Count > 0 && listSortedHeroes[0] == null)
                listSortedHeroes.RemoveAt(0);
            SortHeroes(filter.value);
            // A full reload, since a new order can change the contents of every row, not just the
            // visible ones.
            m_tableView.ReloadData();
        }
    }

    public void ShowHeroDetail(HeroListCell cell)
    {
        // Index is the flat list position; indexes at or past the list end are ignored in both
        // branches.
        int idx = cell.Index;
        if (_onSelectHero == null) // dont used to select one hero
        {
            StartCoroutine(ShowHeroDetail(idx));
        }
        else // user used to select one hero
        {
            if (idx < listSortedHeroes.Count)
            {
                _onSelectHero(listSortedHeroes[idx]);
            }
        }
    }

    /// <summary>
    /// Loads the detail prefab, polls once per frame until it is ready, waits for the hero image to
    /// load, then shows the dialog over an overlay.
    /// </summary>
    System.Collections.IEnumerator ShowHeroDetail(int idx)
    {
        if (idx < listSortedHeroes.Count)
        {
            GameUI.Instance.CheckAndLoadUI("UI/HeroDetailUI");
            while (!GameUI.Instance.IsUILoaded("UI/HeroDetailUI", true))
            {
                yield return null;
            }
            HeroDetailUI detailUI = GameUI.Instance.GetLoadedUI("UI/HeroDetailUI").GetComponent<HeroDetailUI>();
            yield return StartCoroutine(detailUI.detailContentHero.SetHeroImage(listSortedHeroes[idx].Id));
            GameUI.Instance.ShowUIWithOverlayBackgroundAsync<HeroDetailUI>("UI/HeroDetailUI", heroDetailUI =>
            {
                ClientModel clientModel = GameFlow.Instance.ClientModel;
                HeroModel hero = listSortedHeroes[idx];
                int kingdomId = clientModel.KingdomInfo.id;
                // The location defaults to the name of the capital castle of the player's kingdom.
                // A hero whose Func has a FuncId above 0 uses the name of the occupied castle at
                // Func.CastleId instead.
                string funcLocation = CastleInfo.mapInfo[KingdomInfo.mapInfo[kingdomId].Capital].Name;
                if (hero.Func.FuncId > 0)
                {
                    int castleId = hero.Func.CastleId;
                    CastleModel castleInfo = clientModel.UserCastles.OccupiedCastles[castleId];
                    funcLocation = castleInfo.CastleInfo.Name;
                }

                // Both branches pass the whole sorted list, the filter and the index, so the
                // detail view can step through heroes in the same order. ListHeroesChanged lets it
                // fetch a fresh list, and the last callback releases it.
                if (viewMode == 3) // skill
                {
                    heroDetailUI.ShowHeroTabSkill(listSortedHeroes, currentFilter, idx,
                       clientModel.GameModel.Glory, clientModel.GameModel.PeakLevel, funcLocation, false, ListHeroesChanged, () =>
                       {
                           GameUI.Instance.ReleaseUI(heroDetailUI);
                       });
                }
                else
                {
                    heroDetailUI.ShowHero(listSortedHeroes, currentFilter, idx,
                       clientModel.GameModel.Glory, clientModel.GameModel.PeakLevel, funcLocation, false, ListHeroesChanged, () =>
                    {
                        GameUI.Instance.ReleaseUI(heroDetailUI);
                    });
                }
            });
        }
    }

    public void IncHeroLoyal(HeroListCell cell)
    {
        int idx = cell.Index;
        HeroModel _hero = listSortedHeroes[idx];
        // At 110 loyalty or above only a message is shown and no dialog opens.
        if (_hero.Loyal >= 110)
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(82), // cannot
                TextData.getClientText(145 /* Max loyal */), null);
            return;
        }
        // Both prices are derived from the hero's current loyalty before the dialog opens, so they
        // are not recomputed while it stays open.
        int cash = DataHelper.CostCashIncHeroLoyal(_hero.Loyal);
        int gold = DataHelper.CostGoldIncHeroLoyal(_hero.Loyal);
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<HeroIncLoyalUI>("UI/HeroIncLoyalUI", (HeroIncLoyalUI incLoyalUI) =>
        {
            incLoyalUI.Show(cash, gold,
            () => // button cash
            {
                // The cash button sends the cash price; the gold button first checks the player's
                // gold, then sends 0 as the cash amount. On failure the dialog stays open.
                GameFlow.Instance.NET_GainHeroLoyal(cash, _hero.Id, (success) =>
                {
                    if (success)
                    {
                        incLoyalUI.Close();
                        m_tableView.ReloadVisible();
                    }
                });
            },
            () => // button gold
            {
                if (!UIHelper.CheckRequireGold(gold, GameFlow.Instance.ClientModel.RealGold()))
                {
                    return;
                }
                GameFlow.Instance.NET_GainHeroLoyal(0, _hero.Id, (success) =>
                {
                    if (success)
                    {
                        incLoyalUI.Close();
                        m_tableView.ReloadVisible();
                    }
                });
            }, () =>
            {
                // Close callback: releases the dialog whatever the outcome of any request.
                GameUI.Instance.ReleaseUI(incLoyalUI, true);
            });
        });
    }

    public void ShowCP(HeroListCell cell, int index)
    {
        int idx = cell.Index;
        HeroModel _hero = listSortedHeroes[idx];
        // A nonzero id in the slot opens its detail with isFull true only when all three slots are
        // filled; an empty slot opens the learn dialog with type 1. ShowML below does the same
        // with MuuLuoc and type 2.
        if (_hero.ChienPhap[index] > 0)
        {
            bool isFull = _hero.ChienPhap[0] > 0 && _hero.ChienPhap[1] > 0 && _hero.ChienPhap[2] > 0;
            ShowBinhPhap(_hero, _hero.ChienPhap[index], index, isFull);
        }
        else
        {
            LearnBinhPhap(_hero, index, 1);
        }
    }

    public void ShowML(HeroListCell cell, int index)
    {
        int idx = cell.Index;
        HeroModel _hero = listSortedHeroes[idx];
        if (_hero.MuuLuoc[index] > 0)
        {
            bool isFull = _hero.MuuLuoc[0] > 0 && _hero.MuuLuoc[1] > 0 && _hero.MuuLuoc[2] > 0;
            ShowBinhPhap(_hero, _hero.MuuLuoc[index], index, isFull);
        }
        else
        {
            LearnBinhPhap(_hero, index, 2);
        }
    }

    public void ChangeEquipment(HeroListCell cell, int slot)
    {
        int idx = cell.Index;
        HeroModel _hero = listSortedHeroes[idx];

        // Filled from the hero and handed to the equipment view; it is refilled after every
        // successful change so the view stays in step.
        List<Equipment> setEquipments = new List<Equipment>();
        _hero.FillSetEquipments(setEquipments);

        isEquipmentRemoved = false;
        Equipment equipment = null;
        HeroAttributes equipAttributes = null;
        List<Equipment> listEquips = new List<Equipment>();
        // Yields the item now in the slot, its attributes and the candidate list. An occupied slot
        // opens the equipment view with a swap action; an empty slot goes straight to the
        // inventory grid.
        UIHelper.GetChangeEquipmentInfo(_hero, slot, out equipment, out equipAttributes, listEquips);

        if (!equipment.IsEmpty)
        {
            GameUI.Instance.ShowUIWithOverlayBackgroundAsync<EquipmentViewUI>("UI/EquipmentViewUI", (equipViewUI) =>
            {
                equipViewUI.ShowEquipment(equipment, equipAttributes, setEquipments, _hero.Id, false,
                (equipSlot) =>  // onSwap
                {
                    GameUI.Instance.ShowUIWithOverlayBackgroundAsync<InventoryGridEquipmentUI>("UI/InventoryGridUI", (inventoryGridUI) =>
                    {
                        // The candidates are rebuilt for the slot the view reports, and a blank
                        // Equipment at index 0 acts as the remove choice. equipment and
                        // equipAttributes are captured locals, so these out assignments change the
                        // values used later by NET_EquipmentUse and RefreshEquipment.
                        listEquips.Clear();
                        UIHelper.GetChangeEquipmentInfo(_hero, equipSlot, out equipment, out equipAttributes, listEquips);
                        listEquips.Insert(0, new Equipment());
                        inventoryGridUI.SetTitle(UIHelper.EquipmentType(equipSlot).ToUpper());
                        inventoryGridUI.Show(listEquips, (selectedEquip) =>
                        {
                            if (selectedEquip != null)
                            {
                                // A real item is sent by its own id with the flag false. The blank
                                // entry sends the id of the item now worn with the flag true,
                                // which this code treats as a removal.
                                bool isReplace = !selectedEquip.IsEmpty;
                                GameFlow.Instance.NET_EquipmentUse(!selectedEquip.IsEmpty ? selectedEquip.Id : equipment.Id, _hero.Id, selectedEquip.IsEmpty,
                                (success) =>
                                {
                                    if (success)
                                    {
                                        _hero.FillSetEquipments(setEquipments);
                                        if (isReplace)
                                        {
                                            listEquips.Clear();
                                            UIHelper.GetChangeEquipmentInfo(_hero, equipSlot, out equipment, out equipAttributes, listEquips);
                                            listEquips.Insert(0, new Equipment());
                                            equipViewUI.equipDetail.RefreshEquipment(equipment, equipAttributes, setEquipments);
                                        }
                                        else
                                        {
                                            isEquipmentRemoved = true;
                                        }
                                        m_tableView.ReloadVisible();
                                        inventoryGridUI.Close();
                                    }
                                });
                            }
                        }, () => // onClose
                        {
                            GameUI.Instance.ReleaseUI(inventoryGridUI, true);
                            // After a removal that leaves the hero with no equipment, the
                            // equipment view closes; otherwise ShowNextHeroEquipment is called
                            // with the slot.
                            if (isEquipmentRemoved && _hero.IsNoEquipment())
                            {
                                GameUI.Instance.ReleaseUI(equipViewUI, false);
                            }
                            else
                            {
                                equipViewUI.ShowNextHeroEquipment(equipSlot);
                            }
                        });
                    });
                }, null, () => // onClose equipment view
                {
                    GameUI.Instance.ReleaseUI(equipViewUI, false);
                    m_tableView.ReloadVisible();
                }, false);
                // Called after ShowEquipment, with the same hero.
                equipViewUI.ShowHeroEquipments(_hero);
            });
        }
        else
        {
            // Empty slot: the grid shows only the candidates, with no blank entry, and any choice
            // is sent with the flag false.
            GameUI.Instance.ShowUIWithOverlayBackgroundAsync<InventoryGridEquipmentUI>("UI/InventoryGridUI", (inventoryGridUI) =>
            {
                inventoryGridUI.SetTitle(UIHelper.EquipmentType(slot).ToUpper());
                inventoryGridUI.Show(listEquips, (selectedEquip) =>
                {
                    if (selectedEquip != null)
                    {
                        GameFlow.Instance.NET_EquipmentUse(selectedEquip.Id, _hero.Id, false, (success) =>
                        {
                            if (success)
                            {
                                m_tableView.ReloadVisible();
                                inventoryGridUI.Close();
                            }
                        });
                    }
                }, () => // onClose
                {
                    GameUI.Instance.ReleaseUI(inventoryGridUI, true);
                });
            });
        }


    }

    void ShowBinhPhap(HeroModel _hero, int binhphapId, int index, bool full)
    {
        // The destroy and replace buttons each send their request for this hero and id; on success
        // the detail closes and visible rows redraw, on failure it stays open.
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ChienPhapDetailUI>("UI/ChienPhapDetailUI", (cpUI) =>
        {
            cpUI.Show(binhphapId, index, full, false, () => // destroy
            {
                GameFlow.Instance.NET_DestroyBinhPhap(_hero.Id, binhphapId, (success) =>
                {
                    if (success)
                    {
                        cpUI.Close();
                        m_tableView.ReloadVisible();
                    }
                });
            },
            () => // replace
            {
                GameFlow.Instance.NET_SwapBinhPhap(_hero.Id, binhphapId, (success) =>
                {
                    if (success)
                    {
                        cpUI.Close();
                        m_tableView.ReloadVisible();
                    }
                });
            }, () =>
            {
                GameUI.Instance.ReleaseUI(cpUI, true);
            });
        });
    }

    void LearnBinhPhap(HeroModel _hero, int slot, int type)
    {
        List<int> items = new List<int>();
        InventoryModel inventory = GameFlow.Instance.ClientModel.Inventory;
        // Type 1 scans item ids 26 to 37, any other type 38 to 49. An item is skipped when its
        // first param equals a value already in one of the hero's three slots of that pack, and
        // kept only if the inventory holds at least one.
        int binhPhapStartId = (type == 1 ? 26 : 38);
        int binhPhapEndId = (type == 1 ? 37 : 49);
        PackChienPhap binhPhap = (type == 1 ? _hero.ChienPhap : _hero.MuuLuoc);
        for (int i = binhPhapStartId; i <= binhPhapEndId; i++)
        {
            ItemInfo item = ItemInfo.mapInfo[i];
            if (item.Params[0] == binhPhap[0] || item.Params[0] == binhPhap[1] || item.Params[0] == binhPhap[2])
                continue;

            int cnt = inventory.GetItemCount(i);
            if (cnt > 0)
            {
                items.Add(i);
            }
        }

        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<HeroLearnBinhPhapUI>("UI/HeroLearnBinhPhapUI", (HeroLearnBinhPhapUI learnBinhPhapUI) =>
        {
            learnBinhPhapUI.Show(type, _hero, items, itemId =>
            {
                // Sends the item with the hero id and the target slot, count 1.
                GameFlow.Instance.NET_UseItemHero(itemId, new int[] { _hero.Id, slot }, 1, (success) =>
                {
                    if (success)
                    {
                        learnBinhPhapUI.Close();
                        m_tableView.ReloadVisible();
                    }
                });
            }, () =>
            {
                GameUI.Instance.ReleaseUI(learnBinhPhapUI, true);
            });
        });
    }

    /// <summary>
    /// Callback for the detail view: when the hero map's Version differs from the one recorded, the
    /// list is rebuilt in the current sort order and visible rows redraw. The callback then
    /// receives the current list object.
    /// </summary>
    void ListHeroesChanged(Action<List<HeroModel>> latestHeroes)
    {
        if (versionHeroes > 0 && GameFlow.Instance.ClientModel.UserHeroes.Heroes.Version != versionHeroes)
            Reload(true);
        latestHeroes(listSortedHeroes);
    }

    private void SortHeroes(int mode)
    {
        filterUpdated = false;
        // Every mode sorts descending by comparing y to x. Power sorts by rarity first and power
        // within equal rarity, so rare 3 with power 100 comes before rare 2 with power 900. A mode
        // outside the switch leaves the order unchanged. List.Sort is unstable, so equal keys may
        // swap between sorts.
        switch (mode)
        {
            case FILTER_POWER:
                listSortedHeroes.Sort((x, y) =>
                {
                    if (x.HeroInfo.Rare == y.HeroInfo.Rare) return y.Power.CompareTo(x.Power);
                    return y.HeroInfo.Rare.CompareTo(x.HeroInfo.Rare);
                }
                );
                break;

            case FILTER_STR:
                listSortedHeroes.Sort((x, y) => y.Strength.CompareTo(x.Strength));
                break;

            case FILTER_INT:
                listSortedHeroes.Sort((x, y) => y.Intelligence.CompareTo(x.Intelligence));
                break;

            case FILTER_AGI:
                listSortedHeroes.Sort((x, y) => y.Agility.CompareTo(x.Agility));
                break;

            case FILTER_SOLDIER:
                listSortedHeroes.Sort((x, y) => y.Soliders.CompareTo(x.Soliders));
                break;

            case FILTER_AGE:
                // The current year is taken once from server time, so every age in one sort uses
                // the same year.
                int currentYear = DataHelper.findCurYear(ClientModel.ServerNow);
                listSortedHeroes.Sort((x, y) => y.AgeByYear(currentYear).CompareTo(x.AgeByYear(currentYear)));
                break;

            case FILTER_LEVEL:
                listSortedHeroes.Sort((x, y) => (y.Level.CompareTo(x.Level)));
                break;

            case FILTER_INT_STR:
                listSortedHeroes.Sort((x, y) => (y.Intelligence + y.Strength).CompareTo(x.Intelligence + x.Strength));
                break;
        }

        // The null placeholder goes in after sorting so that it stays first under every mode.
        if (isShowEmptyFirstCell)
        {
            listSortedHeroes.Insert(0, null);
        }

        filterIcon.sprite = CaldaRenAssets.GetFilterSprite(mode);
    }

    private void Reload(bool visibleOnly = false)
    {
        // Each reload builds a new list from the dictionary values, whose order only matters after
        // sorting. Version is recorded before the caller's hook runs and may drop or reorder
        // entries.
        SyncMapModel<HeroModel> heroes = GameFlow.Instance.ClientModel.UserHeroes.Heroes;
        versionHeroes = heroes.Version;
        listSortedHeroes = new List<HeroModel>(heroes.Dictionary.Values);

        if (this._updateListBeforeShow != null)
        {
            this._updateListBeforeShow(listSortedHeroes);
        }

        SortHeroes(currentFilter);
        // True redraws only the visible rows, used when the list is refreshed while shown;
        // otherwise the whole table reloads.
        if (visibleOnly)
            m_tableView.ReloadVisible();
        else
            m_tableView.ReloadData();
    }

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
        // Must run before any reload, since the table pulls its rows from this object.
        m_tableView.dataSource = this;
    }

    public override void OnUIActive()
    {
        m_tableView.Switch(true);
        // Catches hero map changes made while this UI was inactive; skipped before the first
        // Reload, when versionHeroes is 0.
        if (versionHeroes > 0 && GameFlow.Instance.ClientModel.UserHeroes.Heroes.Version != versionHeroes)
            Reload(true);
    }

    public override void OnUIDeactive()
    {
        m_tableView.Switch(false);
    }

    public override void OnUIRemoved()
    {
        // Clears per-use state so the next Show starts from the first tab with fresh callbacks.
        listSortedHeroes = null;
        versionHeroes = 0;
        _onSelectHero = null;
        _updateListBeforeShow = null;
        viewMode = 0;
    }

    #region ITableViewDataSource implementation
    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        // Two entries per row, rounded up: 5 entries give 3 rows, the last with only a left hero.
        // The null placeholder counts as an entry.
        int count = Mathf.CeilToInt((float)(listSortedHeroes.Count) / 2);
        return count;
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        return (m_cellPrefab.transform as RectTransform).rect.height;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        HeroListRow cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as HeroListRow;
        if (cell == null)
        {
            cell = Instantiate(m_cellPrefab);
            cell.gameObject.SetActive(true);
        }
        // The left hero is entry 2r, which is the null placeholder in row 0 when that is enabled.
        // The right hero stays null when the list has an odd count and this is the last row.
        int idx = row * 2;
        HeroModel _hero = listSortedHeroes[idx];
        HeroModel hero2 = null;
        if ((idx + 1) < listSortedHeroes.Count)
        {
            hero2 = listSortedHeroes[idx + 1];
        }
        cell.Show(row, currentFilter, _hero, hero2, viewMode);

        return cell;
    }
    #endregion
}
