/*
 * Soldier summary panel showing morale, one cell per army type, an estimated peasant count with
 * its hourly growth and cap, and a grid of per-castle peasant cells. Buttons open the barrack, the
 * shop or a castle's training ground. Refresh runs on activation and keeps the sorted
 * occupiedCastles list. ShowTrainingGroundCastle later maps a cell's Index back to a castle
 * through that list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SoldierDetailUI : UIGroup
{	
	public RectTransform content;
	public TMPro.TextMeshProUGUI totalSoldiers; public TMPro.TextMeshProUGUI morale; 
	public Image peasantImage; public TMPro.TextMeshProUGUI pesantsInc; public TMPro.TextMeshProUGUI peasantsMax; public TMPro.TextMeshProUGUI peasantsTotal;	
	public SoldierArmyDetailCell[] armyDetailCells;
	public RectTransform contentCastles;
	public PeasantCastleIncCell castlePeasantSample;

	/// <summary>
	/// Its order, set by the sort in Refresh, is the order of the cell indices.
	/// </summary>
	private List<CastleModel> occupiedCastles;
	private List<PeasantCastleIncCell> listCastlePeasantCells = new List<PeasantCastleIncCell>();

	private const float contentMinHeight = 554;
	private const float contentCastlesMinHeight = 163.5f;

	private bool needRefreshContent;

	public void MoBinh()
	{
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BuildingUI>("UI/BarrackUI", (buildingUI) => { 
			buildingUI.Show(GameFlow.Instance.ClientModel.CapitalCastle, BuildingType.Barrack, GameFlow.Instance, 
			               () => {
				GameUI.Instance.ReleaseUI(buildingUI, false);
			}); 
			// The tab is selected after Show, inside the same load callback, on the BarrackUI
			// component of the loaded object.
			BarrackUI barrack = buildingUI.GetComponent<BarrackUI>();
			barrack.ShowTabChieuMo();
		});
	}

	public void LuyenBinh()
	{
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BuildingUI>("UI/BarrackUI", (buildingUI) => { 
			buildingUI.Show(GameFlow.Instance.ClientModel.CapitalCastle, BuildingType.Barrack, GameFlow.Instance, 
			               () => {
				GameUI.Instance.ReleaseUI(buildingUI, false);
			}); 
			BarrackUI barrack = buildingUI.GetComponent<BarrackUI>();
			barrack.ShowTabLuyenBinh();
		});
	}

	public void AddPeasant()
	{
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ShopUI>("UI/ShopUI", (shopUI) => { 
			shopUI.ShowTabSpecial(
			delegate {
				GameUI.Instance.ReleaseUI(shopUI, false);
			}); 
		});
	}		

	public void ShowTrainingGroundCastle(PeasantCastleIncCell cell)
	{
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BuildingUI>("UI/TrainingGroupUI", (buildingUI) => { 
			// cell.Index points into occupiedCastles as built by the most recent Refresh.
			buildingUI.Show(occupiedCastles[cell.Index], BuildingType.TrainingGround, GameFlow.Instance, 
			               () => {
				GameUI.Instance.ReleaseUI(buildingUI, false);
			}); 
		});		
	}

	private void Refresh()
	{
		var client = GameFlow.Instance.ClientModel;
		var game = client.GameModel;

		this.morale.text = "" + game.NhietHuyet;

		// Show soldier detail info
		var battle = client.BattleData;
		for (int i = 0; i < armyDetailCells.Length; i++)
		{
			// Cell i shows soldier type i + 2, so cell 0 is type 2.
			int soldierType = i + 2;
			armyDetailCells[i].ShowArmy(soldierType, game.SoldiersPack[soldierType], battle.SoldierLevel[soldierType]);
		}

		// First: Update pesant info
		long currentPeasant = game.Peasants;
		long server = ClientModel.ServerNow;
		long totalInc = 0; float hours = 0;
		// The cap that the peasant estimate is clamped to.
		long training = DataHelper.TrainingGroupPeasants(client);

		occupiedCastles = new List<CastleModel>(client.UserCastles.OccupiedCastles.Dictionary.Values);

		// Sorts by LandTrainingGroup in descending order, because y is compared against x.
		occupiedCastles.Sort(
		delegate(CastleModel x, CastleModel y) {
			return y.LandTrainingGroup.CompareTo(x.LandTrainingGroup);
		});

		int cellIdx = 0;		
		foreach (var castle in occupiedCastles)
		{	
			long inc = DataHelper.PeasantPerHour(castle, client);
			totalInc += inc;			
			
			// Calculate
			if (currentPeasant < training)
			{
				hours = (server - castle.Buildings[BuildingType.TrainingGround].LastUpdateAt) / 36f;										
				currentPeasant += (long)Mathf.Floor(hours * inc / 100);
				
				if (currentPeasant > training)
				{
					currentPeasant = training;
				}
			}

			PeasantCastleIncCell cell = null;
			if (cellIdx+1 > listCastlePeasantCells.Count)
			{
				cell = (PeasantCastleIncCell)GameObject.Instantiate(castlePeasantSample);
				
				// Parent
				cell.transform.SetParent(castlePeasantSample.transform.parent, false);
				
				// Active
				cell.gameObject.SetActive(true);
				
				listCastlePeasantCells.Add(cell);
			}
			else
			{
				cell = listCastlePeasantCells[cellIdx];
				// Reactivated because an earlier Refresh with more castles may have hidden this
				// cell.
				cell.gameObject.SetActive(true);
			}

			cell.Show(cellIdx, castle);
			cellIdx++;
		}		

		// Hides pooled cells left over from a refresh that had more castles.
		for (int i = cellIdx; i < listCastlePeasantCells.Count; i++)
		{
			listCastlePeasantCells[i].gameObject.SetActive(false);
		}

		totalSoldiers.text = Utility.StringHelper.FormatNumberDecimal(currentPeasant + game.Infantries + game.Archers + game.Cavalries + game.ElephantSoldiers + game.Navies);
		pesantsInc.text = string.Format("+{0}/h", Utility.StringHelper.FormatNumber(totalInc));
		peasantsMax.text = Utility.StringHelper.FormatNumber(training);
		peasantsTotal.text = Utility.StringHelper.FormatNumber(currentPeasant);

		// Resize if need
		int rows = Mathf.CeilToInt(occupiedCastles.Count / 2.0f);
		float size = (castlePeasantSample.transform as RectTransform).rect.size.y * (rows - 1) + 5;
		content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, contentMinHeight + size);
		contentCastles.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, contentCastlesMinHeight + size);
	}

	void Awake()
	{
		peasantImage.sprite = UIHelper.GetSoldierIcon(SoldierType.Peasant);
	}

	protected override void OnSwitch (bool active)
	{
		if (active)
		{
			Refresh();
		}
	}

}
