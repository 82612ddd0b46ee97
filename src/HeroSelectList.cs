/*
 * Feeds a two-column TableView of heroes. Show copies the input twice: a full list and a ready
 * list without the heroes the delegate reports busy. SortHeroes rebuilds listFilter from one of
 * them for the current filter and direction, optionally with a leading null entry for the
 * clear-post cell. Each table row holds two consecutive listFilter entries, so index i maps to row
 * i/2 and column i%2. Filter, direction and list-mode changes re-sort and reload the table.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

public class HeroSelectList : MonoBehaviour, ITableViewDataSource, IActiveUIListener {
    public const int FILTER_POWER = 0;
    public const int FILTER_LEVEL = 1;
    public const int FILTER_AGE = 2;
    public const int FILTER_SUM = 3;
    public const int FILTER_INT = 4;
    public const int FILTER_STR = 5;
    public const int FILTER_AGI = 6;
    public const int FILTER_SOLDIER = 7;

    public HeroSelectListDelegate selectDelegate;
    public Image filterType;
    public Image sortArrow;
    public TableView m_tableView;
    public HeroSelectRow m_cellPrefab;

    /// <summary>
    /// At +1 the comparators put larger values first, and -1 reverses them. The same value is
    /// written into the sort arrow's y scale.
    /// </summary>
    private int sortDirection = +1;
    private List<HeroModel> listHeroes;
    private List<HeroModel> listFilter;
    private List<HeroModel> listHeroesReady;

    /// <summary>
    /// When true, SortHeroes reads listHeroes, busy heroes included; otherwise it reads
    /// listHeroesReady.
    /// </summary>
    private bool isShowFull;
    private bool isShowRemove;
    private int currentFilter;

    /// <summary>
    /// selectedHeroId is the starting sort filter (FILTER_*). onlyOne also lists busy heroes, for
    /// screens where a hero holds one post only and picking a busy one moves it; clickToAssign puts
    /// the empty cell that clears the post first.
    /// </summary>
    public void Show(List<HeroModel> heroes, int selectedHeroId, bool onlyOne = false, bool clickToAssign = false)
    {
        listHeroes = new List<HeroModel>(heroes);

        listHeroesReady = new List<HeroModel>(heroes);
        // Busy state is sampled only here, so the ready list stays as it is until Show runs again.
        listHeroesReady.RemoveAll((h) => selectDelegate.IsHeroBusy(h));

        isShowFull = onlyOne;
        isShowRemove = clickToAssign;
        // Forced so the table reloads even when the filter equals the previous currentFilter.
        RefreshFilter(selectedHeroId, true);
    }

    public void ShowSelectFilter()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SelectHeroListFilterUI>("UI/SelectHeroListFilterUI", (selectFilterUI) =>
        {
            // The popup gets the inverse of isShowFull. Its readyOnly answer is stored in GameFlow
            // and inverted back into showFull.
            selectFilterUI.Show(currentFilter, !isShowFull, (type, readyOnly) => {
                GameFlow.Instance.SelectShowHeroBusy = !readyOnly;
                UpdateSort(type, !readyOnly);
                selectFilterUI.Close();
            }, () => GameUI.Instance.ReleaseUI(selectFilterUI, true));
        } );
    }

    public void ToggleSortDirection() {
        // Flips between +1 and -1, and the y scale mirrors the arrow to match.
        sortDirection = sortDirection * -1;
        var scale = sortArrow.transform.localScale;
        scale.y = sortDirection;
        sortArrow.transform.localScale = scale;

        SortHeroes(currentFilter);
        m_tableView.ReloadData();
    }

    public void RefreshVisible() {
        m_tableView.ReloadVisible();
    }

    public void UpdateSort(int filter, bool showFull) {
        // A change of list mode alone still counts as a change, so the list is rebuilt even when
        // the filter is the same.
        var isChange = filter != currentFilter || showFull != isShowFull;
        isShowFull = showFull;
        RefreshFilter(filter, isChange);
    }

    public HeroModel GetHero(int index)
    {
        // Out-of-range indices return null. Index 0 also returns null when the clear-post
        // placeholder is present.
        var hero = index < 0 || index >= listFilter.Count ?  null : listFilter[index];
        return hero;
    }

    public int FindHero(HeroModel hero)
    {
        // Positions include the leading placeholder when present, so heroes start at 1. A hero not
        // in the list gives -1.
        return listFilter.IndexOf(hero);
    }

    public HeroSelectCell GetHeroCellAtIndex(int index)
    {
        // Example: index 5 maps to row 2 and cells[1]. Returns null when the table gives no
        // HeroSelectRow for that row.
        var row = m_tableView.GetCellAtRow(index / 2) as HeroSelectRow;
        return row == null ? null : row.cells[index % 2];
    }

    void RefreshFilter(int filter, bool forceRefresh)
    {
        if (forceRefresh || currentFilter != filter )
        {
            currentFilter = filter;
            SortHeroes(currentFilter);
            m_tableView.ReloadData();
            filterType.sprite = CaldaRenAssets.GetFilterSprite(filter);
        }
    }

    void SortHeroes(int filter)
    {
        // Copied each time so sorting never reorders the source lists.
        listFilter = new List<HeroModel>(isShowFull ? listHeroes : listHeroesReady);
        // Each stat comparator sorts the stat descending and breaks ties by higher rarity first,
        // with both terms multiplied by sortDirection. Any other filter value leaves the source
        // order.
        switch (filter)
        {
            //Sắp xếp theo trí
            case FILTER_INT:
                listFilter.Sort((HeroModel x, HeroModel y) =>
                {
                    return x.Intelligence == y.Intelligence ? y.HeroInfo.Rare.CompareTo(x.HeroInfo.Rare) * sortDirection : y.Intelligence.CompareTo(x.Intelligence) * sortDirection;
                });
                break;

                //Sắp xếp theo dũng
            case FILTER_STR:
                listFilter.Sort((HeroModel x, HeroModel y) =>
                {
                    return x.Strength == y.Strength ? y.HeroInfo.Rare.CompareTo(x.HeroInfo.Rare) * sortDirection : y.Strength.CompareTo(x.Strength) * sortDirection;
                });
                break;

            case FILTER_AGI:
                listFilter.Sort((HeroModel x, HeroModel y) =>
                {
                    return x.Agility == y.Agility ? y.HeroInfo.Rare.CompareTo(x.HeroInfo.Rare) * sortDirection : y.Agility.CompareTo(x.Agility) * sortDirection;
                });
                break;

            case FILTER_SOLDIER:
                listFilter.Sort((HeroModel x, HeroModel y) =>
                {
                    return x.Soliders == y.Soliders ? y.HeroInfo.Rare.CompareTo(x.HeroInfo.Rare) * sortDirection : y.Soliders.CompareTo(x.Soliders) * sortDirection;
                });
                break;

            case FILTER_POWER:
                listFilter.Sort((HeroModel x, HeroModel y) =>
                {
                    return x.Power == y.Power ? y.HeroInfo.Rare.CompareTo(x.HeroInfo.Rare) * sortDirection : y.Power.CompareTo(x.Power) * sortDirection;
                });
                break;

            //Sắp xếp cấp
            case FILTER_LEVEL:
                // Rarity comes first, then level. At +1, rarity 5 at level 3 ranks above rarity 4
                // at level 9.
                listFilter.Sort((HeroModel x, HeroModel y) =>
                {
                    return x.HeroInfo.Rare == y.HeroInfo.Rare ? y.Level.CompareTo(x.Level) * sortDirection : y.HeroInfo.Rare.CompareTo(x.HeroInfo.Rare) * sortDirection;
                });
                break;
            case FILTER_SUM:
                // Compares the sum of Intelligence and Strength with no tie-break: 40+30=70 ranks
                // above 50+15=65.
                listFilter.Sort((HeroModel x, HeroModel y) =>
                {
                    var sumX = x.Intelligence + x.Strength;
                    return (y.Intelligence + y.Strength).CompareTo(sumX) * sortDirection;
                });
                break;
            //Sắp xếp số tuổi
            case FILTER_AGE:
                {
                    // Computed once so every comparison uses the same year.
                    var yearSerer = DataHelper.findCurYear(ClientModel.ServerNow);
                    listFilter.Sort((HeroModel x, HeroModel y) =>
                    {
                        var xAge = x.AgeByYear(yearSerer);
                        var yAge = y.AgeByYear(yearSerer);
                        // At +1 the oldest heroes come first.
                        return xAge == yAge ? y.HeroInfo.Rare.CompareTo(x.HeroInfo.Rare) * sortDirection : yAge.CompareTo(xAge) * sortDirection;
                    });
                }
                break;
        }
        if (isShowRemove)
        {
            // Inserted after sorting, so the empty clear-post entry stays first in both
            // directions.
            listFilter.Insert(0, (HeroModel)null);
        }
    }

    void Awake()
    {
        // The table asks this object for row counts, heights and cells.
        m_tableView.dataSource = this;
    }

    #region IActiveUIListener

    public void OnStartUI(UIController controller)
    {
        
    }

    public void OnActiveUI(UIController controller)
    {
        // The table is switched on and off together with its UI.
        m_tableView.Switch(true);
    }

    public void OnDeactiveUI(UIController controller)
    {
        m_tableView.Switch(false);
    }

    public void OnRemoveUI(UIController controller)
    {

    }

    #endregion

    #region UIViewDataSource

    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        // Rows are the entry count divided by two, rounded up: 5 entries give 3 rows, and the last
        // row has one hero. The count is 0 until SortHeroes has run.
        return listFilter != null ?  Mathf.CeilToInt(listFilter.Count / 2f) : 0;
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        // Every row takes the prefab's height.
        return (m_cellPrefab.transform as RectTransform).rect.height;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        // A pooled row is reused when one is available; otherwise the prefab is cloned.
        var cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as HeroSelectRow;
        if (cell == null)
        {
            cell = Instantiate(m_cellPrefab);
            cell.gameObject.SetActive(true);
        }


        var left = row * 2;

        var heroLeft = listFilter[left];
        // With an odd count, the last row's right side is null. The placeholder reaches row 0 as
        // heroLeft. IsHeroBusy also receives these nulls.
        var heroRight = (left + 1) == listFilter.Count ? null : listFilter[left + 1];

        cell.Show(left, currentFilter, heroLeft, selectDelegate.IsHeroBusy(heroLeft), heroRight, selectDelegate.IsHeroBusy(heroRight), isShowRemove);
        return cell;
    }
    #endregion
}
