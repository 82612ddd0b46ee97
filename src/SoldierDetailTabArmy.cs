/*
 * Army tab of a soldier detail screen. Each time it is switched on, it recomputes and shows
 * morale, per-type soldier counts and levels, and an estimate of the current peasant count and its
 * hourly gain. It also shows one pooled cell per occupied castle. Its buttons open the barrack,
 * training-ground and shop screens. The castle list sorted during Refresh is kept so that a cell's
 * Index maps back to its castle; Clean drops that list.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SoldierArmyDetailCell : MonoBehaviour
{
    public Image soldierIcon;
    public TextMeshProUGUI soldierName;
    public TextMeshProUGUI soldierAmount;

    /// <summary>
    /// The label reads the soldier name followed by the level in parentheses and a colon, for
    /// example level 3 gives "(3):".
    /// </summary>
    public void ShowArmy(int type, long amount, int level)
    {
        this.soldierIcon.sprite = UIHelper.GetSoldierIcon(type);
        SoldierInfo soldierInfo = SoldierInfo.mapInfo[type];
        this.soldierName.text = string.Format("{0} ({1}):", soldierInfo.Name, level);
        this.soldierAmount.text = Utility.StringHelper.FormatNumber(amount);
    }
}

public class SoldierDetailTabArmy : UIGroup
{
    public RectTransform content;
    public TextMeshProUGUI totalSoldiers;
    public TextMeshProUGUI morale;
    public Image peasantImage;
    public TextMeshProUGUI pesantsInc;
    public TextMeshProUGUI peasantsMax;
    public TextMeshProUGUI peasantsTotal;
    public SoldierArmyDetailCell[] armyDetailCells;

    public RectTransform contentCastles;
    public PeasantCastleIncCell castlePeasantSample;
    /// <summary>
    /// Heights when there is one row of castle cells; each extra row adds one cell height to both.
    /// </summary>
    private const float contentMinHeight = 530f;
    private const float contentCastlesMinHeight = 135f;

    private List<CastleModel> occupiedCastles;
    /// <summary>
    /// Castle cells are kept across refreshes and reused; extra cells are hidden rather than
    /// destroyed.
    /// </summary>
    private List<PeasantCastleIncCell> listCastlePeasantCells = new List<PeasantCastleIncCell>();

    public void Clean() {
        this.occupiedCastles = null;
    }

    public void MoBinh()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BuildingUI>(
            "UI/BarrackUI",
            (buildingUI) => {
                // The close callback releases the dialog, and ShowTabChieuMo picks the tab after
                // Show has run.
                buildingUI.Show(GameFlow.Instance.ClientModel.CapitalCastle, 6, GameFlow.Instance, () => {
                    GameUI.Instance.ReleaseUI(buildingUI, false);
                });

                BarrackUI barrackUI = buildingUI.GetComponent<BarrackUI>();
                barrackUI.ShowTabChieuMo();
            }
        );
    }

    public void LuyenBinh()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BuildingUI>(
            "UI/BarrackUI",
            (buildingUI) => {
                buildingUI.Show(GameFlow.Instance.ClientModel.CapitalCastle, 6, GameFlow.Instance, () => {
                    GameUI.Instance.ReleaseUI(buildingUI, false);
                });

                BarrackUI barrackUI = buildingUI.GetComponent<BarrackUI>();
                barrackUI.ShowTabLuyenBinh();
            }
        );
    }

    /// <summary>
    /// Opens the shop directly on its special tab.
    /// </summary>
    public void AddPeasant()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ShopUI>(
            "UI/ShopUI",
            (shopUI) => {
                shopUI.ShowTabSpecial(() => {
                    GameUI.Instance.ReleaseUI(shopUI, false);
                });
            }
        );
    }

    public void ShowTrainingGroundCastle(PeasantCastleIncCell cell)
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BuildingUI>(
            "UI/TrainingGroupUI",
            (buildingUI) => {
                // cell.Index is the position in occupiedCastles given in Refresh, so Refresh must
                // have run since the last Clean.
                buildingUI.Show(occupiedCastles[cell.Index], 5, GameFlow.Instance, () => {
                    GameUI.Instance.ReleaseUI(buildingUI, false);
                });
            }
        );
    }

    private void Refresh()
    {
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        GameModel gameModel = clientModel.GameModel;

        this.morale.text = gameModel.NhietHuyet.ToString();

        BattleModel battleModel = clientModel.BattleData;

        for (int k = 0; k < this.armyDetailCells.Length; k++)
        {
            // Cells map to soldier types from 2 upward: cell 0 shows type 2, cell 1 shows type 3.
            int armyType = k + 2;
            this.armyDetailCells[k].ShowArmy(armyType, gameModel.SoldiersPack[armyType], battleModel.SoldierLevel[armyType]);
        }

        long peasants = gameModel.Peasants;
        long now = ClientModel.ServerNow;
        long inc = 0;
        float passedTimeMin = 0;
        
        long maxPeasant = DataHelper.TrainingGroupPeasants(clientModel);
        // Sorted by LandTrainingGroup, highest first; this order sets both the cell positions and
        // the order in which castles add peasants.
        this.occupiedCastles = new List<CastleModel>(clientModel.UserCastles.OccupiedCastles.Dictionary.Values);
        this.occupiedCastles.Sort((CastleModel x, CastleModel y) => y.LandTrainingGroup.CompareTo(x.LandTrainingGroup));

        int i = 0;
        foreach (CastleModel castle in this.occupiedCastles)
        {
            long perHour = DataHelper.PeasantPerHour(castle, clientModel);
            inc += perHour;
            if (peasants < maxPeasant)
            {
                // Dividing by 36 and then by 100 gives elapsed × perHour / 3600. For example, 1800
                // elapsed and 200 per hour give 1800/36 = 50, then 50×200/100 = 100 peasants. Once
                // the cap is reached, later castles add nothing.
                passedTimeMin = (now - castle.Buildings[5].LastUpdateAt) / 36f;
                peasants += (long)Mathf.Floor(passedTimeMin * perHour / 100f);
                if (peasants > maxPeasant) {
                    peasants = maxPeasant;
                }
            }
        
            PeasantCastleIncCell cell = null;
            // Reuses the pooled cell at index i when it exists, otherwise clones the hidden sample
            // under the same parent.
            if (i + 1 > this.listCastlePeasantCells.Count)
            {
                cell = UnityEngine.Object.Instantiate<PeasantCastleIncCell>(this.castlePeasantSample);
                cell.transform.SetParent(this.castlePeasantSample.transform.parent, false);
                cell.gameObject.SetActive(true);
                this.listCastlePeasantCells.Add(cell);
            }
            else {
                cell = this.listCastlePeasantCells[i];
                cell.gameObject.SetActive(true);
            }

            cell.Show(i, castle);
            i++;
        }

        // Hides pooled cells left over from an earlier refresh that had more castles.
        for (int k = i; k < this.listCastlePeasantCells.Count; k++)
        {
            this.listCastlePeasantCells[k].gameObject.SetActive(false);
        }

        // The total uses the estimated peasant count, not the stored one.
        this.totalSoldiers.text = Utility.StringHelper.FormatNumberDecimal(peasants + gameModel.Infantries + gameModel.Archers + gameModel.Cavalries + gameModel.ElephantSoldiers + gameModel.Navies);
        this.pesantsInc.text = string.Format("+{0}/h", Utility.StringHelper.FormatNumber(inc));
        this.peasantsMax.text = Utility.StringHelper.FormatNumber(maxPeasant);
        this.peasantsTotal.text = Utility.StringHelper.FormatNumber(peasants);

        // Castles are laid out two per row: 5 castles need 3 rows and add 2 cell heights, while 1
        // or 2 castles add nothing. With no castles, castleRows is 0 and both heights end one cell
        // below their minimums.
        int castleRows = Mathf.CeilToInt(this.occupiedCastles.Count / 2f);
        {
            float cellHeight = ((RectTransform)this.castlePeasantSample.transform).rect.size.y * (castleRows - 1);
            this.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, SoldierDetailTabArmy.contentMinHeight + cellHeight);
            this.contentCastles.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, SoldierDetailTabArmy.contentCastlesMinHeight + cellHeight);
        }
    }

    void Awake()
    {
        // The peasant icon is always soldier type 1.
        this.peasantImage.sprite = UIHelper.GetSoldierIcon(1);
    }

    protected override void OnSwitch(bool active)
    {
        // Recomputes on every activation, so the estimate reflects the server time at that moment.
        if (active) {
            this.Refresh();
        }
    }
}
