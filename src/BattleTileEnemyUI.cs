/*
 * Info dialog for a guild war map tile seen from the enemy's side. It picks one of three layouts.
 * The first is a capital-type tile showing only a centred special image and its name. The second
 * is special types 6 to 8, with a special sprite and a profit line. The third is ordinary terrain
 * with any soldier bonus. Outside the capital case it also sets the mission dropdown, the team HP
 * bonus line and the owner flags. For every tile it writes a member count whose text differs for
 * NPC-held tiles. Mission changes go through the data source and roll back on failure.
 */
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleTileEnemyUI : UIController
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

    public GameObject[] objFlagEnemy;
    public GameObject[] objFlagNPC;

    DialogAnim dialogAnim;

    int battleId;
    int cellId;
    int currentMission;

    GuildWarBattleDataSource dataSource;

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }

    public void Show(int roomId, GuildWarMapTileModel tileData, GuildWarBattleDataSource source, bool isEnemyTeamA, Sprite teamAIcon, Sprite teamBIcon, System.Action onClose)
    {
        dialogAnim.PlayShow(onClose);

        battleId = roomId;
        cellId = tileData.Id;
        dataSource = source;

        TileInfo tileInfo = TileInfo.mapInfo[tileData.ExcelId];
        // Type 1 counts here when isEnemyTeamA is true and type 2 when it is false; such tiles
        // skip the group info, the dropdown and the terrain image.
        bool isMyCapital = isEnemyTeamA && tileInfo.Type == 1 || !isEnemyTeamA && tileInfo.Type == 2;
        // An owner of 0 marks the tile as NPC-held.
        bool isNPC = tileData.Owner == 0;
        if (isMyCapital)
        {
            specialTileName.text = TileTypeInfo.mapInfo[tileInfo.Type].Name.ToUpper();

            objGroupInfo.SetActive(false);
            filterMission.gameObject.SetActive(false);
            terrainImage.gameObject.SetActive(false);
            specialTileImage.gameObject.SetActive(true);
            specialTileImage.sprite = CaldaRenAssets.LMC_GetBattleSpecialTileSprite(tileInfo.Type);
            // Centres the special image horizontally, since the side panels are hidden in this
            // layout.
            Vector3 p = specialTileImage.transform.localPosition;
            p.x = 0;
            specialTileImage.transform.localPosition = p;
        }
        else
        {
            // Ids run row by row across 13 columns; id 14 is row 1, column 1, shown as column 2.
            int row = tileData.Id / 13;
            int col = tileData.Id % 13;
            StringBuilder sb = new StringBuilder();
            // The first bonus line is always the delay text, and later lines are added after line
            // breaks.
            sb.AppendFormat(TextData.getClientText(303), tileInfo.Delay);

            if (tileInfo.Type == 8 || tileInfo.Type == 7 || tileInfo.Type == 6)
            {
                specialTileName.gameObject.SetActive(false);

                tileName.text = string.Format("{0} ({1}{2})", 
                    TileTypeInfo.mapInfo[tileInfo.Type].Name.ToUpper(),
                UIHelper.GetLMCRow(row), col + 1);
                terrainImage.gameObject.SetActive(false);
                specialTileImage.gameObject.SetActive(true);
                specialTileImage.sprite = CaldaRenAssets.LMC_GetBattleSpecialTileSprite(tileInfo.Type);

                sb.AppendLine();
                sb.AppendFormat(TextData.getClientText(304), tileInfo.Profit);

                // Slot 1 of the flag arrays belongs to the special-tile layout and slot 0 to the
                // terrain layout.
                objFlagEnemy[1].SetActive(!isNPC);
                objFlagNPC[1].SetActive(isNPC);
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

                objFlagEnemy[0].SetActive(!isNPC);
                objFlagNPC[0].SetActive(isNPC);
            }

            tileBonus.text = sb.ToString();

            // Reads the mission of the team opposite to the one isEnemyTeamA names.
            currentMission = DataHelper.LMC_MissionIdx(isEnemyTeamA ? tileData.MissionB : tileData.MissionA);
            filterMission.value = currentMission;

            int mainTitle = dataSource.Title;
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
                // Team A's icon is used unless team A's bonus is zero or less.
                teamBonusIcon.sprite = tileInfo.BonusHpA <= 0 ? teamBIcon : teamAIcon;

                bool isMyTeamBonus = isEnemyTeamA && tileInfo.BonusHpA > 0 || !isEnemyTeamA && tileInfo.BonusHpB > 0;
                // Both HP bonuses are added into the single value shown.
                int value = tileInfo.BonusHpA + tileInfo.BonusHpB;
                // Uses text 192 when the bonus belongs to the side isEnemyTeamA names, and 193
                // otherwise.
                teamBonus.text = !isMyTeamBonus ? string.Format(TextData.getClientText(193), value) : string.Format(TextData.getClientText(192), value);
            }
        }

        if (isNPC)
        {
            // NPC tiles also show the tile level beside the force count.
            numMembers.text = string.Format(TextData.getClientText(194), tileInfo.Level, tileData.NumOfForces);
        }
        else
        {
            numMembers.text = string.Format(TextData.getClientText(195), tileData.NumOfForces);
        }
    }

    public void OnMissionValueChanged(int val)
    {
        if (currentMission != val)
        {
            int mission = DataHelper.LMC_Mission(val);
            // On failure the previous index is restored; the change event that raises matches
            // currentMission, so no second request goes out.
            dataSource.MakeMission(battleId, mission, cellId, (success)=> 
            {
                if (success)
                {
                    currentMission = val;
                }
                else
                {
                    filterMission.value = currentMission;
                }
            });
        }
    }
}
