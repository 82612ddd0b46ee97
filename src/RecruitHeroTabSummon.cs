/*
 * Lists the heroes of the player's kingdom in a table of five per row, shows the stats and summon
 * cost of the selected hero, and sends the summon request. OnSwitch builds the hero list once,
 * sorted by total stats, and reloads the table when the heroes version changes; the table pulls
 * its rows through the ITableViewDataSource methods. Selection goes through ShowSelectedCell, and
 * ShowSelectedHero stores selectedIdx and currentCost, which SummonHero then sends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Utility;

public class RecruitHeroTabSummon : UIGroup, Tacticsoft.ITableViewDataSource {
    public SummonHeroRow m_cellPrefab;
    public Tacticsoft.TableView m_tableView;
    public TMPro.TextMeshProUGUI heroName;
    public RawImage heroImage;
    public TMPro.TextMeshProUGUI heroIntel, heroStrength, heroAgi, heroSoldiers;
    public TMPro.TextMeshProUGUI cost;
    public GameObject objButtonSummon, objOwned, objPromotion;
    public Image ticketImage;

    List<HeroInfo> allKingdomHeroes;
	/// <summary>
	/// Heroes version recorded at the last Refresh; 0 means the list has not been built, so
	/// OnSwitch builds it.
	/// </summary>
	int versionHeroes = 0;
    int selectedIdx;
    SummonHeroSelectCell selectedCell;
    int currentCost;

    public void Clean()	{
		versionHeroes = 0;
        allKingdomHeroes = null;
	}

    /// <summary>
    /// Cells past the end of the list are ignored. The highlight moves only when a different cell
    /// is picked, but the hero panel is redrawn every time.
    /// </summary>
    public void ShowSelectedCell(SummonHeroSelectCell cell) {
        if (cell.Index < allKingdomHeroes.Count) {
            if (cell != selectedCell) {
                if (selectedCell != null) {
                    selectedCell.ShowSelected(false);
                }
                cell.ShowSelected(true);
                selectedCell = cell;
            }
            ShowSelectedHero(cell.Index);
        }
    }

    /// <summary>
    /// Sends the index and cost from the last ShowSelectedHero call. After success, Refresh(true)
    /// redraws the visible rows so the owned marks update.
    /// </summary>
    public void SummonHero() {
        HeroInfo hInfo = allKingdomHeroes[selectedIdx];
        GameFlow.Instance.NET_SummonHero(hInfo.id, currentCost , (SummonResponse response) => {
            if (response.Success) {
                GameUI.Instance.ShowGiftRewards(response.Reward, null, false, false);
                Refresh(true);
            }
		});
	}

    public void ShowHelp() {
        GameUI.Instance.ShowMessage(TextData.getClientText(114), 
            TextData.getClientText(368), TMPro.TextAlignmentOptions.Left, 800);
    }

    public void ShowHeroInfo() {
    }

    void ShowSelectedHero(int index) {
        selectedIdx = index;
        HeroInfo hInfo = allKingdomHeroes[index];
        UIHelper.SetHeroName(heroName, hInfo);
        heroImage.texture = UIHelper.GetHeroIcon(hInfo.id);
        heroIntel.text = hInfo.Intelligence.ToString();
        heroStrength.text = hInfo.Strength.ToString();
        heroAgi.text = hInfo.Agility.ToString();
        heroSoldiers.text = hInfo.Soldiers.ToString();

        ClientModel cModel = GameFlow.Instance.ClientModel;
        bool isOwned = cModel.HasHero(hInfo.id);
        objButtonSummon.SetActive(!isOwned);
        objOwned.SetActive(isOwned);

        // While SummonCount is 0, the promotion shows and the cost is cut to a fifth, rounded up:
        // a cost of 13 becomes ceil(2.6) = 3. The label compares that cost with the held count of
        // item 59.
        SummonPack summonPack = cModel.Activity.SummonData;
        objPromotion.SetActive(summonPack.SummonCount == 0);
        currentCost = DataHelper.CostSummonHero(hInfo);
        if (summonPack.SummonCount == 0)    {
            currentCost = (int) Mathf.Ceil(currentCost * .2f);
        }
        UIHelper.SetRequireMaterialCount(cost, currentCost,
            cModel.Inventory.GetItemCount(59));
    }
		
	/// <summary>
	/// With visible false, ReloadData rebuilds every row; with true, ReloadVisible redraws only the
	/// rows on screen. ShowSelectedHero then updates ownership and cost for the same index.
	/// </summary>
	void Refresh(bool visible) {
		ClientModel cModel = GameFlow.Instance.ClientModel;
        versionHeroes = cModel.UserHeroes.Heroes.Version;
        if (visible)    {
            m_tableView.ReloadVisible();
        }   else    {
            m_tableView.ReloadData();
        }		
        ShowSelectedHero(selectedIdx);
	}

    void Awake() {
        ticketImage.sprite = UIHelper.GetItemIcon(59);
    }

	protected override void OnSwitch(bool active) {
        if (!active) {
            return;
        }
		ClientModel client = GameFlow.Instance.ClientModel;
		if (versionHeroes == 0) {
			m_tableView.dataSource = this;
            allKingdomHeroes = new List<HeroInfo>(HeroInfo.mapInfo.Values);
            allKingdomHeroes.RemoveAll((HeroInfo hInfo) => {
                return hInfo.Kingdom != client.KingdomInfo.id;
            });
            // The parameters are taken as (h2, h1), so the list sorts by stat total in descending
            // order: totals 40 and 55 end up as 55, then 40.
            allKingdomHeroes.Sort((h2, h1) => {
                return (h1.Intelligence + h1.Strength + h1.Agility + h1.Soldiers).CompareTo(
                        h2.Intelligence + h2.Strength + h2.Agility + h2.Soldiers);
            });
        }
		if (client.UserHeroes.Heroes.Version != versionHeroes) {
			Refresh(false);
		}		
	}

	#region ITableViewDataSource implementation
	/// <summary>
	/// Five heroes per row, rounded up: 12 heroes make 3 rows, the last with two cells.
	/// </summary>
	public int GetNumberOfRowsForTableView (Tacticsoft.TableView tableView) {
        int num = Mathf.CeilToInt(allKingdomHeroes.Count/5f);
        return num;
	}
	
	public float GetHeightForRowInTableView (Tacticsoft.TableView tableView, int row) {
		return (m_cellPrefab.transform as RectTransform).rect.height;
	}

	public Tacticsoft.TableViewCell GetCellForRowInTableView (Tacticsoft.TableView tableView, int row) {
		SummonHeroRow cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as SummonHeroRow;
		if (cell == null) {
			cell = (SummonHeroRow)Instantiate(m_cellPrefab);
			cell.gameObject.SetActive(true);
		}
        // Slots past the end of the list are hidden. The selected slot is stored as selectedCell
        // while its row is built, so ShowSelectedCell can later remove its highlight.
        int startIndex = row * 5;
        bool show = false;
        for (int i = 0; i < 5; i++)    {
            show = (startIndex + i) < allKingdomHeroes.Count;
            cell.cells[i].gameObject.SetActive(show);
            if (show)   {
                HeroInfo hInfo = allKingdomHeroes[startIndex + i];
                cell.cells[i].Show(startIndex + i, hInfo, 
                    GameFlow.Instance.ClientModel.HasHero(hInfo.id),
                    selectedIdx == (startIndex + i));
                if (selectedIdx == (startIndex + i)) {
                    selectedCell = cell.cells[i];
                }
            }
        }

		return cell;
	}
	#endregion
}
