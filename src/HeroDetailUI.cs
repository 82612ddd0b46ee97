/*
 * A dialog that shows one hero from a list in three tab groups (hero, skill and LienKet) next to a
 * table view of every hero for switching. The three public Show entry points share ShowHeroInfo,
 * which stores the context, shows the chosen hero through ShowHeroDetail, and then selects a tab.
 * OnTabChanged switches the groups and records activeGroup, which OnUIActive and OnUIDeactive then
 * toggle. The dialog serves as the table's data source over listHeroes. Retire confirms in a child
 * dialog, sends the request, then either asks the caller for a fresh list or marks this dialog to
 * close, with the reward overlay and HideOverlay controlling when that close happens.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Tacticsoft;
using TMPro;

public class HeroDetailUI : UIController, ITableViewDataSource {
  public TextMeshProUGUI heroName;
  public Toggle tabHero;
  public Toggle tabSkill;
  public Toggle tabLienKet;
  public HeroDetailTabHero detailContentHero;
  public HeroDetailTabLienKet detailLienKetHero;
  public HeroDetailTabSkill detailContentSkill;
  public GameObject overlay;
  public List<InventoryItemCell> listGifts;
  public GameObject objCanvasScroll;
  public HeroDetailSelectCell m_cellPrefab;
  public TableView m_tableView;

  List<HeroModel> listHeroes;
  /// <summary>
  /// Index into listHeroes of the hero on show; it is also the row scrolled to.
  /// </summary>
  int selectedHeroIdx;
  bool isViewOnly;
  string castleName;
  /// <summary>
  /// Set after the list is reloaded on retire; OnUIActive clears it and scrolls to the selection.
  /// </summary>
  bool needScrollTo;
  int typeStat;
  long warlordGlory;
  int peakGloryLevel;
  DialogAnim dialogAnim;
  /// <summary>
  /// Supplied by the caller; it is called with a callback that receives the updated hero list. When
  /// it is null, retiring a hero closes this dialog instead.
  /// </summary>
  System.Action<System.Action<List<HeroModel>>> _onListHeroesChanged;
  /// <summary>
  /// Defers closing until HideOverlay runs, when a retire both needs a close and produced rewards.
  /// </summary>
  private bool needCloseAfterGetRewards = false;
  UIGroup activeGroup;

  /// <summary>
  /// The tab is selected after ShowHeroInfo, so the group it switches on already holds its hero.
  /// </summary>
  public void ShowHero(List<HeroModel> heroes, int statType, int index, long glory, int peakGloryLvl, string castle, bool viewOnly, System.Action<System.Action<List<HeroModel>>> onListChanged, System.Action onClose) {
    ShowHeroInfo(heroes, statType, index, glory, peakGloryLvl, castle, viewOnly, onListChanged, onClose);
    ShowTab(tabHero);
  }

  public void ShowHeroTabSkill(List<HeroModel> heroes, int statType, int index, long glory, int peakGloryLvl, string castle, bool viewOnly, System.Action<System.Action<List<HeroModel>>> onListChanged, System.Action onClose) {
    ShowHeroInfo(heroes, statType, index, glory, peakGloryLvl, castle, viewOnly, onListChanged, onClose);
    ShowTab(tabSkill);
  }

  public void ShowHeroTabLienKet(List<HeroModel> heroes, int statType, int index, long glory, int peakGloryLvl, string castle, bool viewOnly, System.Action<System.Action<List<HeroModel>>> onListChanged, System.Action onClose) {
    ShowHeroInfo(heroes, statType, index, glory, peakGloryLvl, castle, viewOnly, onListChanged, onClose);
    ShowTab(tabLienKet);
  }

  void ShowHeroInfo(List<HeroModel> heroes, int statType, int index, long glory, int peakGloryLvl, string castle, bool viewOnly, System.Action<System.Action<List<HeroModel>>> onListChanged, System.Action onClose) {
    dialogAnim.PlayShow(onClose);
    _onListHeroesChanged = onListChanged;
    listHeroes = heroes;
    castleName = castle;
    isViewOnly = viewOnly;
    typeStat = statType;
    warlordGlory = glory;
    peakGloryLevel = peakGloryLvl;
    ShowHeroDetail(index);
    // The table is shown only for two or more heroes. Scrolling waits until the end of the frame,
    // after ReloadData has run.
    if (heroes.Count > 1) {
      objCanvasScroll.SetActive(true);
      m_tableView.ReloadData();
      StartCoroutine(ScrollToCellIndex(selectedHeroIdx));
    } else {
      objCanvasScroll.SetActive(false);
    }
    HeroModel hero = heroes[index];
    // The LienKet tab is hidden for THAN heroes; ShowHeroDetail repeats this check for every later
    // selection.
    tabLienKet.gameObject.SetActive(hero.HeroInfo.Rare != (int)HeroRare.THAN);
  }

  public void Retire() {
    if (isViewOnly) {
      return;
    }
    HeroModel hero = listHeroes[selectedHeroIdx];
    GameUI.Instance.ShowUIWithOverlayBackgroundAsync<HeroRetireUI>(
      "UI/HeroRetireUI",
      (retireUI) => {
        // Shared by both callbacks: the response handler sets it, and the close callback reads it.
        bool needClose = false;
        retireUI.Show(hero, ()=>{
          GameFlow.Instance.NET_QuyAn(hero.Id, (QuyAnResponse response) => {
            if (response.Success) {
              retireUI.Close();
              // With no list callback, the dialog is marked to close. If rewards came back,
              // HideOverlay closes it after the overlay; otherwise the retire dialog's close
              // callback does. With a callback, the selection moves back one and is clamped at 0,
              // so retiring row 3 shows row 2 and retiring row 0 shows the new row 0.
              if (_onListHeroesChanged == null) {
                needCloseAfterGetRewards = response.Reward.Items.Dictionary.Count > 0;
                needClose = true;
              } else {
                if (_onListHeroesChanged != null) {
                  _onListHeroesChanged((latestHeroes) => {
                    listHeroes = latestHeroes;
                    int next = selectedHeroIdx - 1;
                    if (next < 0) {
                      next = 0;
                    }
                    ShowHeroDetail(next);
                    needScrollTo = true;
                    m_tableView.ReloadData();
                  });
                } else {
                  needCloseAfterGetRewards = response.Reward.Items.Dictionary.Count > 0;
                  needClose = true;
                }
              }
              // Rewards are shown in both branches whenever the pack holds any items.
              if (response.Reward.Items.Dictionary.Count > 0) {
                // show reward
                ShowRetireGifts(response.Reward);
              }
            }
          });
        }, ()=>{
          GameUI.Instance.ReleaseUI(retireUI, true);   
          // The dialog closes here only when the retire marked it to close and no reward overlay
          // is waiting.
          if (needClose && !needCloseAfterGetRewards) {
            dialogAnim.Close();
          }
        });
      }
    );
  }

  /// <summary>
  /// Hides the reward overlay and runs any close that the retire deferred.
  /// </summary>
  public void HideOverlay() {
    overlay.SetActive(false);
    if (needCloseAfterGetRewards) {
      needCloseAfterGetRewards = false;
      dialogAnim.Close();
    }
  }

  /// <summary>
  /// Toggles reach this method both on and off. The toggle turned on gets its highlighted sprite
  /// and switches on only its own group, while one turned off gets its disabled sprite.
  /// </summary>
  public void OnTabChanged(Toggle toggle) {
    if (toggle.isOn) {
      toggle.image.sprite = toggle.spriteState.highlightedSprite;
      detailContentHero.Switch(toggle == tabHero);
      detailLienKetHero.Switch(toggle == tabLienKet);
      detailContentSkill.Switch(toggle == tabSkill);
      if (toggle == tabHero) {
        activeGroup = detailContentHero;
      } else if (toggle == tabLienKet) {
        activeGroup = detailLienKetHero;
      } else if (toggle == tabSkill) {
        activeGroup = detailContentSkill;
      }
    } else {
      toggle.image.sprite = toggle.spriteState.disabledSprite;
    }
  }

  public void SelectDetailCell(HeroDetailSelectCell cell) {
    ShowHeroDetail(cell.Index);
  }

  /// <summary>
  /// Redraws one row in place and does nothing when the table returns no cell for that row.
  /// </summary>
  public void RefreshCell(int index) {
    HeroDetailSelectCell cell = m_tableView.GetCellAtRow(index) as HeroDetailSelectCell;
    if (cell != null) {
      HeroModel hero = listHeroes[index];
      cell.ShowCell(index, typeStat, hero);
    }
  }

  /// <summary>
  /// Setting isOn to a value it already has raises no change event, so an already-on tab is handled
  /// directly.
  /// </summary>
  void ShowTab(Toggle toggle) {
    if (toggle.isOn) {
      OnTabChanged(toggle);
    } else {
      toggle.isOn = true;
    }
  }

  /// <summary>
  /// Reward cells are pooled, and listGifts[0] serves as the clone template, so the list needs at
  /// least one cell. Example: five rewards with three cells clones two more; a later two-reward
  /// pack hides cells 2–4.
  /// </summary>
  void ShowRetireGifts(GiftPack giftPack) {
    overlay.SetActive(true);
    int i = 0;
    foreach(var giftItem in giftPack.Items.Dictionary) {
      InventoryItemCell cell = null;
      if (i < listGifts.Count) {
        cell = listGifts[i];
      } else {
        cell = GameObject.Instantiate<InventoryItemCell>(listGifts[0]);
        cell.transform.SetParent(listGifts[0].transform.parent, false);
        listGifts.Add(cell);
      }
      cell.gameObject.SetActive(true);
      cell.ShowItem(giftItem.Value.Type, giftItem.Value.Quantity, false);
      i++;
    }
    if (i < listGifts.Count) {
      for(int j = i; j < listGifts.Count; j++) {
        listGifts[j].gameObject.SetActive(false);
      }
    }
  }

  /// <summary>
  /// The data source is assigned here, before any ReloadData call.
  /// </summary>
  void Awake() {
    dialogAnim = GetComponent<DialogAnim>();
    m_tableView.dataSource = this;
  }

  /// <summary>
  /// A scroll requested while the dialog was covered runs now, and the table and the current tab
  /// group are switched back on.
  /// </summary>
  public override void OnUIActive() {
    if (needScrollTo) {
      needScrollTo = false;
      StartCoroutine(ScrollToCellIndex(selectedHeroIdx));
    }
    m_tableView.Switch(true);
    if (activeGroup != null) {
      activeGroup.Switch(true);
    }
  }

  public override void OnUIDeactive() {
    m_tableView.Switch(false);
    activeGroup.Switch(false);
  }

  /// <summary>
  /// Resets the context and cleans every group so the next show rebuilds even for the same hero
  /// model.
  /// </summary>
  public override void OnUIRemoved() {
    listHeroes = null;
    selectedHeroIdx = 0;
    isViewOnly = false;
    _onListHeroesChanged = null;
    detailContentHero.Clean();
    detailContentSkill.Clean();
    detailLienKetHero.Clean();
    activeGroup = null;
  }

  System.Collections.IEnumerator ScrollToCellIndex(int idx) {
    yield return new WaitForEndOfFrame();
    m_tableView.ScrollToRow(idx);
  }

  /// <summary>
  /// When the hero has a positive function id and castle id, that castle's name replaces the castle
  /// name passed in. The LienKet group is updated only for non-THAN heroes, so while its tab is
  /// hidden it keeps its previous content.
  /// </summary>
  void ShowHeroDetail(int index) {
    selectedHeroIdx = index;
    HeroModel hero = listHeroes[selectedHeroIdx];
    UIHelper.SetHeroName(heroName, hero.HeroInfo);
    string nowCastle = castleName;
    if (hero.Func.FuncId > 0 && hero.Func.CastleId > 0) {
      nowCastle = CastleInfo.mapInfo[hero.Func.CastleId].Name;
    }
    detailContentHero.Show(hero, selectedHeroIdx, warlordGlory, peakGloryLevel, nowCastle, isViewOnly);
    var heroInfo = listHeroes[index];
    tabLienKet.gameObject.SetActive(heroInfo.HeroInfo.Rare != (int)HeroRare.THAN);
    if (heroInfo.HeroInfo.Rare != (int)HeroRare.THAN) {
      detailLienKetHero.Show(hero, isViewOnly);
    }
    detailContentSkill.Show(hero, isViewOnly);
  }

  #region ITableViewDataSource
  /// <summary>
  /// The table's rows map one to one onto listHeroes; each row takes its height from the cell
  /// prefab, and cells are reused through the prefab's reuseIdentifier.
  /// </summary>
  public int GetNumberOfRowsForTableView(TableView tableView) {
    return listHeroes.Count;
  }

  public float GetHeightForRowInTableView(TableView tableView, int row) {
    return (m_cellPrefab.transform as RectTransform).rect.height;
  }
  
  public TableViewCell GetCellForRowInTableView(TableView tableView, int row) {
    HeroDetailSelectCell cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as HeroDetailSelectCell;
    if (cell == null) {
      cell = GameObject.Instantiate<HeroDetailSelectCell>(m_cellPrefab);
      cell.gameObject.SetActive(true);
    }
    HeroModel hero = listHeroes[row];
    cell.ShowCell(row, typeStat, hero);
    return cell;
  }
  #endregion
}
