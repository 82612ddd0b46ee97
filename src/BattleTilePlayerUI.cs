/*
 * Info dialog for a guild war map tile seen from the player's own side. Show lays out the tile
 * like BattleTileEnemyUI does, by capital, special or terrain type, and sets the mission dropdown
 * and the team HP bonus. It then sets itself as the TableView's data source to list the tile's
 * forces. The table callbacks read _tileData, so Show must run before ReloadData. Each row holds
 * two entries of Forces, with icons taken from the same index of Warlords.
 */
using System.Text;
using UnityEngine;
using Tacticsoft;
using UnityEngine.UI;
using TMPro;

public class BattleTilePlayerUI : UIController, ITableViewDataSource
{
    public GameObject objGroupInfo;

    public Image specialTileImage;
    public TextMeshProUGUI specialTileName;
    public RawImage terrainImage;
    public TextMeshProUGUI tileName;

    public TextMeshProUGUI tileBonus;
    public TextMeshProUGUI teamBonus;
    public Image teamBonusIcon;

    public TMP_Dropdown filterMission;

    public TextMeshProUGUI numMembers;
    public TableView m_tableView;
    public BattleTileForceRow m_cellPrefab;

    DialogAnim dialogAnim;
    GuildWarMapTileModel _tileData;
    GuildWarBattleDataSource dataSource;
    int battleId;
    int currentMission;

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }

    public void Show(int roomId, GuildWarMapTileModel tileData, GuildWarBattleDataSource source, bool isPlayerTeamA, Sprite teamAIcon, Sprite teamBIcon, System.Action onClose)
    {
        dialogAnim.PlayShow(onClose);

        _tileData = tileData;
        dataSource = source;
        battleId = roomId;

        TileInfo tileInfo = TileInfo.mapInfo[tileData.ExcelId];
        // Type 1 counts when isPlayerTeamA is true and type 2 when it is false; such tiles show
        // only the centred special image and name.
        bool isMyCapital = isPlayerTeamA && tileInfo.Type == 1 || !isPlayerTeamA && tileInfo.Type == 2;
        if (isMyCapital)
        {
            specialTileName.text = TileTypeInfo.mapInfo[tileInfo.Type].Name.ToUpper();

            objGroupInfo.SetActive(false);
            filterMission.gameObject.SetActive(false);
            terrainImage.gameObject.SetActive(false);
            specialTileImage.gameObject.SetActive(true);
            specialTileImage.sprite = CaldaRenAssets.LMC_GetBattleSpecialTileSprite(tileInfo.Type);
            Vector3 p = specialTileImage.transform.localPosition;
            p.x = 0;
            specialTileImage.transform.localPosition = p;
        }
        else
        {
            // Ids run row by row across 13 columns; id 27 is row 2, column 1, shown as column 2.
            int row = tileData.Id / 13;
            int col = tileData.Id % 13;
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(TextData.getClientText(303), tileInfo.Delay);

            // Types 6, 7 and 8 use the special sprite and a profit line in place of terrain.
            if (tileInfo.Type == 8 || tileInfo.Type == 7 || tileInfo.Type == 6)
            {
                specialTileName.gameObject.SetActive(false);
                tileName.text = string.Format("{0} ({1}{2})", TileTypeInfo.mapInfo[tileInfo.Type].Name.ToUpper(),
                UIHelper.GetLMCRow(row), col + 1);
                terrainImage.gameObject.SetActive(false);
                specialTileImage.gameObject.SetActive(true);
                specialTileImage.sprite = CaldaRenAssets.LMC_GetBattleSpecialTileSprite(tileInfo.Type);

                sb.AppendLine();
                sb.AppendFormat(TextData.getClientText(304), tileInfo.Profit);
            }
            else
            {
                TerrainInfo terrainInfo = TerrainInfo.mapInfo[tileInfo.Terrain];

                tileName.text = string.Format("{0} ({1}{2})", terrainInfo.Name.ToUpper(),
                    UIHelper.GetLMCRow(row), col + 1);
                terrainImage.texture = UIHelper.GetTerrainImage(terrainInfo.Image);

                // A soldier bonus line needs both a soldier id and a positive percentage.
                bool hasBonus = terrainInfo.BonusSoldier > 0 && terrainInfo.BonusValue > 0;
                if (hasBonus)
                {
                    sb.AppendLine();
                    SoldierInfo soldierInfo = SoldierInfo.mapInfo[terrainInfo.BonusSoldier];
                    sb.Append(string.Format("{0}: <i><color=#00FF1EFF>+{1}%</color></i>", soldierInfo.Name, terrainInfo.BonusValue));
                }
            }

            tileBonus.text = sb.ToString();

            // Reads the mission of the team that isPlayerTeamA names.
            currentMission = DataHelper.LMC_MissionIdx(isPlayerTeamA ? tileData.MissionA : tileData.MissionB);
            filterMission.value = currentMission;

            int mainTitle = dataSource.Title;
            // Only titles 1 and 2 may change the mission; otherwise the dropdown is locked and its
            // background image hidden.
            bool canFilter = mainTitle == 1 || mainTitle == 2;
            filterMission.interactable = canFilter;
            if (!canFilter)
            {
                filterMission.GetComponent<Image>().enabled = false;
            }

            bool isTeamTile = tileInfo.BonusHpA > 0 || tileInfo.BonusHpB > 0;
            teamBonusIcon.gameObject.SetActive(isTeamTile);
            if (isTeamTile)
            {
                // Team A's icon is used unless team A's bonus is zero or less; the value below
                // adds both bonuses.
                teamBonusIcon.sprite = tileInfo.BonusHpA <= 0 ? teamBIcon : teamAIcon;

                bool isMyTeamBonus = isPlayerTeamA && tileInfo.BonusHpA > 0 || !isPlayerTeamA && tileInfo.BonusHpB > 0;
                int value = tileInfo.BonusHpA + tileInfo.BonusHpB;
                // Uses text 193 when the bonus lies on the player's side, and 192 otherwise.
                teamBonus.text = !isMyTeamBonus ? string.Format(TextData.getClientText(192), value) : string.Format(TextData.getClientText(193), value);
            }
        }

        numMembers.text = string.Format(TextData.getClientText(196), _tileData.Forces.Count);
        // Set after _tileData so that, when ReloadData asks for rows, the callbacks read this
        // tile's forces.
        m_tableView.dataSource = this;
        m_tableView.ReloadData();
    }

    public void OnMissionValueChanged(int val)
    {
        if (currentMission != val)
        {
            int mission = DataHelper.LMC_Mission(val);
            dataSource.MakeMission(battleId, mission, _tileData.Id, (success) =>
            {
                if (success)
                {
                    currentMission = val;
                }
                else
                {
                    // Restores the previous index; the change event this raises matches
                    // currentMission, so no second request is sent.
                    filterMission.value = currentMission;
                }
            });
        }
    }

    #region ITableViewDataSource

    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        // Two forces per row, rounded up, so 5 forces give 3 rows and 0 forces give none.
        return Mathf.CeilToInt(_tileData.Forces.Count / 2f);
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        // Every row takes the prefab's height.
        return (m_cellPrefab.transform as RectTransform).rect.height;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        // Reuses a cell the table has released, or clones the prefab if none is free.
        BattleTileForceRow cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as BattleTileForceRow;
        if (cell == null)
        {
            cell = GameObject.Instantiate(m_cellPrefab);
            cell.gameObject.SetActive(true);
        }

        // The last row of an odd count has only a left entry: with 5 forces, row 2 checks 5 < 5
        // and shows force index 4 alone.
        if (row * 2 + 1 < _tileData.Forces.Count)
        {
            cell.Show(row, _tileData.Forces[row * 2], _tileData.Warlords[row * 2],
                _tileData.Forces[row * 2 + 1], _tileData.Warlords[row * 2 + 1]);
        }
        else
        {
            cell.Show(row, _tileData.Forces[row * 2], _tileData.Warlords[row * 2]);
        }

        return cell;
    }

    #endregion
}
