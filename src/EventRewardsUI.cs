using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;
using TMPro;

// event rewards dialog: list of events on the left, tab of the selected event on the right

public class EventRewardsUI : UIController, ITableViewDataSource
{
    public TableView m_tableViewEvent;                              // list of all events
    public EventRewardRow m_cellPrefab;                             // row prefab
    public Sprite sprNormal;                                        // design elements: sprite + color
    public Sprite sprSelected;
    public Color colorNormal;
    public Color colorSelected;
    public EventTabRewards tabRewards;
    public EventTabOnline tabOnline;
    public EventTabPayment tabPayment;
    public EventTabAnhHao tabAnhHao;
    public EventTabKSTL tabKSTL;
    public EventTabFighting tabFighting;
    public EventTabWeekendHero tabWeekendHero;
    public EventTabPaidRewardMonth tabPaidRewardMonth;
    public EventTabDailyPurchase tabDailyPurchase;
    public EventTabHeroSpecialEquip tabHeroSpecialEquip;
    public EventTabDailyGem tabDailyGem;
    public EventTabLixiTet tabLixiTet;
    public EventTabKMTet tabKMTet;
    public EventTab3004 tab3004;
    public EventTabLocXuan tabLocXuan;
    public EventTabLoanTheAH tabLoanTheAH;
    public EventTabTaiNgo tabTaiNgo;
    public EventTabHotSummer tabHotSummer;
    public EventTabHotSummer tabSummer;
    public EventTabSeal tabSeal;
    public EventTabTrungThu tabTrungThu;
    public EventTabNov2017 tabNov2017;
    public EventTabDec2017 tabDec2017;
    public EventTabDec2017 tabJan2018;
    public EventTabDec2017 tabLunar2018;
    public EventTabDec2017 tabMar2018;
    public EventTabTrungThu tabWomenDay2018;
    public EventTabEnchantSeal tabEnchantSeal;
    public EventTabSuKienKM tabSuKienKM;

    List<int> eventIds;                                             // shown event ids
    int selectedEventIdx;                                           // index of the selected event
    UIGroup objCurrentTab;                                          // currently shown event tab
    DialogAnim dialogAnim;                                          // dialog animation

    // Show(2) : open the event window
    public void Show(System.Action onClose, int eventId = -1) {
        EventRewardRow.backgroundNormal = sprNormal;                        // pass row sprites and colors
        EventRewardRow.backgroundSelected = sprSelected;
        EventRewardRow.colorNormal = colorNormal;
        EventRewardRow.colorSelected = colorSelected;

        dialogAnim.PlayShow(onClose);                                       // play show animation with close callback
        m_tableViewEvent.dataSource = this;
        // eventIds is rebuilt here, before any index into it is used.
        ReloadEvents(true);                                                 // full reload of the event list

        // eventId < 0 : no event requested, select the first one
        if (eventId < 0) {                                                 
            SelectShowEvent(0);
        } else {
            var eventIdx = eventIds.FindIndex(eId => {return eId == eventId;} );    //     find the requested event
            if (eventIdx < 0) {                                                     //  not found, select the first one
                SelectShowEvent(0);
            } else {
                ShowSelectedEventCell(eventIdx);                                //  select the requested event and scroll to it
                SelectShowEvent(eventIdx);
                // Scrolling waits for the end of the frame, after the data has been reloaded.
                StartCoroutine(ScrollToCellIndex(eventIdx));
            }
        }
        //          END Show(2)
    }

    // SelectEventCell(1)
    public void SelectEventCell (EventRewardRow cell) {
        // The previous selection is cleared only if its row is still on screen, because
        // GetCellAtRow returns null for rows that are not visible.
        var selectedCell = m_tableViewEvent.GetCellAtRow(selectedEventIdx) as EventRewardRow;
        if (selectedCell != cell && selectedCell != null) {
            selectedCell.SetSelected(false);
        }

        cell.SetSelected(true);
        SelectShowEvent(cell.Index);
    }


    // RefreshNotify(1)
    public void RefreshNotify (int eventId) {
        // IndexOf gives -1 for an event that is not listed; the null check on the cell covers rows
        // with no visible cell.
        var eventIdx = eventIds.IndexOf(eventId);
        var cell = m_tableViewEvent.GetCellAtRow(eventIdx) as EventRewardRow;
        if (cell != null) {
            cell.RefreshNotify(IsNotifyGetReward(eventIdx));                        //      refresh the reward notification of the row
        }
    }

    // GetReward(0)
    public void GetReward () {
        int eventId = eventIds[selectedEventIdx];

        // request the reward of the selected event
        GameFlow.Instance.NET_GetEventReward(eventId, (response) => {
            if (response.Success) {
                // refreshing event list
                ReloadEvents(false);
                RefreshShowEvent();
                GameUI.Instance.ShowGiftRewards(response.Reward);       //  show the received rewards
            }
        });

    }

    // ShowSelectedEventCell(1) : select the given row, unselect the old one
    private void ShowSelectedEventCell (int idx) {
        var selectedCell = m_tableViewEvent.GetCellAtRow(selectedEventIdx) as EventRewardRow;
        if (idx != selectedEventIdx && selectedCell != null) {
            selectedCell.SetSelected(false);
        }

        var cell = m_tableViewEvent.GetCellAtRow(idx) as EventRewardRow;
        if (cell != null) {
            cell.SetSelected(true);
        }
    }

    // ReloadEvents(1) : rebuild the list of active events, full reload or only visible rows
    private void ReloadEvents (bool forceReload) {                          
        // The list is rebuilt on every reload, so indices held from before the reload can point to
        // a different event.
        eventIds = DataHelper.EventRewardIds();                             //  list all event reward ids

        eventIds.RemoveAll(eventId => {                                     
            return IsEventDeactived(eventId);                               //  drop deactivated events
        });

        if (forceReload) {
            m_tableViewEvent.ReloadData();
        } else {
            m_tableViewEvent.ReloadVisible();
        }
    }

    // SelectShowEvent(1) select event and show its tab
    private void SelectShowEvent (int eventIdx) {
        selectedEventIdx = eventIdx;
        RefreshShowEvent();
    }

    // ScrollToCellIndex(1) scroll the event list to the row
    private IEnumerator ScrollToCellIndex (int idx) {
        yield return new WaitForEndOfFrame();
        m_tableViewEvent.ScrollToRow(idx);
    }

    // RefreshShowEvent(0) : refresh the tab of the selected event
    private void RefreshShowEvent () {
        // Clamps the index after events are removed; an empty list leaves the current tab as it is.
        selectedEventIdx = Mathf.Max(0, Mathf.Min(selectedEventIdx, eventIds.Count - 1));         // keep index inside the list
        if (eventIds.Count == 0) {
            return;
        }
        int eventId = eventIds[selectedEventIdx];

        UIGroup show = null;                                        //   tab of the selected event
        // Maps event ids to tabs; several ids share tabRewards, and some tab types are used by
        // more than one field. An id with no case leaves show null and the current tab unchanged.
        switch (eventId) {

			case 3:
            case 5:
            case 6:
            case 9:
            case 10:
                show = tabRewards;
                tabRewards.ShowTab(eventId);
                break;

            case 8:
                show = tabOnline;
                tabOnline.Refresh();
                break;

            case 1:
                show = tabPayment;
                tabPayment.Refresh();
                break;

            case 2:
                show = tabAnhHao;
                tabAnhHao.Refresh();
                break;

            case 4:
                show = tabKSTL;
                tabKSTL.Refresh();
                break;

            case 7:
                show = tabFighting;
                tabFighting.Refresh();
                break;

            case 11:
                show = tabWeekendHero;
                tabWeekendHero.Refresh();
                break;

            case 12:
                show = tabPaidRewardMonth;
                tabPaidRewardMonth.Refresh();
                break;

            case 13:
                show = tabDailyPurchase;
                tabDailyPurchase.Refresh();
                break;

            case 14:
                show = tabHeroSpecialEquip;
                tabHeroSpecialEquip.Refresh();
                break;

            case 15:
                show = tabDailyGem;
                tabDailyGem.Refresh();
                break;

            case 17:
                show = tabLixiTet;
                tabLixiTet.Refresh();
                break;

            case 16:
                show = tabKMTet;
                tabKMTet.Refresh();
                break;
            case 19:
                show = tab3004;
                tab3004.Refresh();
                break;
            case 18:
                show = tabLocXuan;
                tabLocXuan.Refresh();
                break;
            case 22:
                show = tabLoanTheAH;
                tabLoanTheAH.Refresh();
                break;
            case 21:
                show = tabTaiNgo;
                tabTaiNgo.Refresh();
                break;

            case 20:
                show = tabHotSummer;
                tabHotSummer.Refresh();
                break;

            case 23:
                show = tabSummer;
                tabSummer.Refresh();
                break;
            case 24:
                show = tabSeal;
                tabSeal.Refresh();
                break;
            case 26:
                show = tabNov2017;
                tabNov2017.Refresh();
                break;
            case 27:
                show = tabDec2017;
                tabDec2017.Refresh();
                break;
            case 28:
                show = tabJan2018;
                tabJan2018.Refresh();
                break;
            case 31:
                show = tabMar2018;
                tabMar2018.Refresh();
                break;
            case 29:
                show = tabLunar2018;
                tabLunar2018.Refresh();
                break;
            case 25:
                show = tabTrungThu;
                tabTrungThu.Refresh();
                break;
            case 32:
                show = tabWomenDay2018;
                tabWomenDay2018.Refresh();
                break;
            case 33:
                // This tab is shown without a Refresh call.
                show = tabEnchantSeal;
                break;
            case 34:
                show = tabSuKienKM;
                tabSuKienKM.Refresh();
                break;
        }

    //      switch to the new tab if it differs from the current one
		if (show != null && objCurrentTab != show) {
            // hide old tab
			if (objCurrentTab != null) {
				objCurrentTab.Switch(false);
                if (objCurrentTab is IRefreshUIListener) {
                   UnregisterRefreshListener(objCurrentTab as IRefreshUIListener);
                }
			}

			show.Switch(true);                                                      //  show new tab
			objCurrentTab = show;
            if (objCurrentTab is IRefreshUIListener) {
                RegisterRefreshListener(objCurrentTab as IRefreshUIListener);
            }
		}
	}
    //      END RefreshShowEvent

    // IsNotifyGetReward(1)
    private bool IsNotifyGetReward(int eventIdx) {                              // whether the event has a reward to claim
        int eventId = eventIds[eventIdx];
        ActivityModel acti = GameFlow.Instance.ClientModel.Activity;
        return acti.IsNotifyGetReward(eventId);
    }

    // IsEventDeactived(1)
    private bool IsEventDeactived (int eventId) {
        return GameFlow.Instance.ClientModel.IsEventDeactived (eventId);
    }

    // EventExpired(1)
    private int EventExpired (int eventId) {
        return GameFlow.Instance.ClientModel.EventExpiredTime(eventId);
    }



    // ------------ GENERIC UNITY FUNCTIONS

    void Awake() {
        dialogAnim = GetComponent<DialogAnim>();
    }

    public override void OnUIActive() {
        m_tableViewEvent.Switch(true);                                          // event list active

        if (objCurrentTab != null) {
            objCurrentTab.Switch(true);                                         // current tab active
        }
    }

    public override void OnUIDeactive() {
        m_tableViewEvent.Switch(false);                                         // event list deactivated
        if (objCurrentTab != null) {
            objCurrentTab.Switch(false);                                        // current tab deactivated
        }
    }

    /// <summary>
    /// The selection is cleared before selectedEventIdx is reset, because the old index is needed
    /// to find the row.
    /// </summary>
    public override void OnUIRemoved() {
        // clear the selection
        var cell = m_tableViewEvent.GetCellAtRow(selectedEventIdx) as EventRewardRow;
        if (cell != null) {
            cell.SetSelected(false);
        }
        selectedEventIdx = 0;
        m_tableViewEvent.scrollY = 0;                                           // reset scroll

        // clear model
        tabRewards.Clean();
        tabOnline.Clean();
        tabPayment.Clean();
        tabAnhHao.Clean();
        tabKSTL.Clean();
        tabFighting.Clean();
        tabLoanTheAH.Clean();
        tabTaiNgo.Clean();
        tabHotSummer.Clean();
        tabSummer.Clean();
        tabSeal.Clean();
        tabNov2017.Clean();
        tabDec2017.Clean();
        tabJan2018.Clean();
        tabLunar2018.Clean();
        tabTrungThu.Clean();
        tabMar2018.Clean();
        tabEnchantSeal.Clean();
        tabSuKienKM.Clean();
        // The tab is hidden and cleared from objCurrentTab, so the next RefreshShowEvent shows and
        // registers it again.
        if (objCurrentTab != null) {
            objCurrentTab.Switch(false);
        }
        if (objCurrentTab != null && objCurrentTab is IRefreshUIListener) {
            UnregisterRefreshListener(objCurrentTab as IRefreshUIListener);
        }
        objCurrentTab = null;
    }

    // ------------ END GENERIC UNITY FUNCTIONS

    // TableView data source

    public int GetNumberOfRowsForTableView (TableView tableView) {
        return eventIds.Count;
    }

    public float GetHeightForRowInTableView (TableView tableView, int row) {
        return (m_cellPrefab.transform as RectTransform).rect.height;           // height of the row prefab
    }

    public TableViewCell GetCellForRowInTableView (TableView tableView, int row) {
        // Reused cells keep their old content; Show below sets every field again.
        var cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as EventRewardRow;
        if (cell == null) {                                                                         // no reusable cell, instantiate the prefab
            cell = Instantiate<EventRewardRow>(m_cellPrefab);
            cell.gameObject.SetActive(true);
        }

        // A value of 0 or less from EventExpired hides the row timer.
        cell.Show(row, eventIds[row], row == selectedEventIdx, IsNotifyGetReward(row), EventExpired(eventIds[row]));
        
        return cell;
    }
}
