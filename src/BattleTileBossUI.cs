/*
 * Boss tile dialog for the guild war map. It shows the tile name with its grid position, the
 * terrain image, a boss strength bar, a return countdown, and personal and team reward items
 * gathered from LMCBossRewardInfo. Show must run first, because it sets the tile, room and data
 * source that the timer and the mission handler read. OnUIRefresh then updates the countdown about
 * once a second until the boss has returned, and mission changes are sent through the data source
 * with a rollback on failure.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleTileBossUI : UIController
{
    public TextMeshProUGUI tileName;
    public RawImage terrainImage;

    public TMP_Dropdown filterMission;

    public TextMeshProUGUI bossTimer;
    public GameObject objHasReturned;

    public GameObject objBig;
    public GameObject objSmall;

    public RectTransform rectStrong;

    public InventoryItemCell personalReward;
    public InventoryItemCell teamReward;

    GuildWarMapTileModel _tileData;

    int currentMission;
    int battleId;

    DialogAnim dialogAnim;

    GuildWarBattleDataSource dataSource;

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }

    public void Show(int roomId, GuildWarMapTileModel tileData, GuildWarBattleDataSource source, bool playerIsTeamA, System.Action onClose)
    {
        dialogAnim.PlayShow(onClose);

        _tileData = tileData;
        battleId = roomId;
        dataSource = source;

        TileInfo tileInfo = TileInfo.mapInfo[tileData.ExcelId];
        TerrainInfo terrainInfo = TerrainInfo.mapInfo[tileInfo.Terrain];

        terrainImage.texture = UIHelper.GetTerrainImage(terrainInfo.Image);

        string s = string.Format("{0} (Lv. {1})", TileTypeInfo.mapInfo[tileInfo.Type].Name.ToUpper(), tileData.NPCLevel);

        // Tile ids run row by row across 13 columns; id 30 is row 2, column 4, shown as column 5.
        int row = tileData.Id / 13;
        int col = tileData.Id % 13;
        tileName.text = string.Format("{0} ({1}{2})", s, UIHelper.GetLMCRow(row), col + 1);

        currentMission = DataHelper.LMC_MissionIdx(playerIsTeamA ? tileData.MissionA : tileData.MissionB);
        // Setting value can raise the dropdown's change event, but currentMission already equals
        // it, so OnMissionValueChanged sends nothing.
        filterMission.value = currentMission;

        int mainTitle = dataSource.Title;
        // Only titles 1 and 2 may change the mission; for any other title the dropdown is locked
        // and its background image hidden.
        bool canFilter = mainTitle == 1 || mainTitle == 2;
        filterMission.interactable = canFilter;
        if (!canFilter)
        {
            filterMission.GetComponent<Image>().enabled = false;
        }

        objBig.SetActive(tileInfo.Type == 4);
        objSmall.SetActive(tileInfo.Type == 5);

        HashSet<int> items = new HashSet<int>();
        // Type 4 tiles use reward types 1 (personal) and 2 (team); every other tile type uses 3
        // and 4.
        int rewardType = tileInfo.Type == 4 ? 1 : 3;
        FindItems(items, rewardType);

        foreach (var item in items)
        {
            InventoryItemCell i = GameObject.Instantiate(personalReward);
            i.gameObject.SetActive(true);
            i.transform.SetParent(personalReward.transform.parent, false);
            i.ShowItem(item, 0, true);
        }

        items = new HashSet<int>();
        rewardType = tileInfo.Type == 4 ? 2 : 4;
        FindItems(items, rewardType);

        foreach (var item in items)
        {
            InventoryItemCell i = GameObject.Instantiate(teamReward);
            i.gameObject.SetActive(true);
            i.transform.SetParent(teamReward.transform.parent, false);
            i.ShowItem(item, 0, true);
        }

        RefreshTimer(true);

        float size = rectStrong.rect.size.x;
        // The width scales by current over maximum strength; a maximum of zero or less leaves the
        // bar at full width.
        size *= _tileData.MaxNPCStrong <= 0 ? 1 : (_tileData.CurNPCStrong / (float)_tileData.MaxNPCStrong);
        rectStrong.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size);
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
                    // Restores the previous choice; the change event this raises matches
                    // currentMission, so no second request goes out.
                    filterMission.value = currentMission;
                }
            });
        }
    }

    /// <summary>
    /// Adds the distinct item ids from rewards of the given type whose reward array starts with 2;
    /// the set keeps each id once.
    /// </summary>
    void FindItems(HashSet<int> items, int rewardType)
    {
        foreach (KeyValuePair<int, LMCBossRewardInfo> kv in LMCBossRewardInfo.mapInfo)
        {
            if (kv.Value.Reward != null && kv.Value.Reward[0] == 2 && !items.Contains(kv.Value.Reward[1]) && kv.Value.Type == rewardType)
            {
                items.Add(kv.Value.Reward[1]);
            }
        }
    }

    int preSec;
    bool runningTimer;

    void RefreshTimer(bool init)
    {
        int sec = (int)Time.time;
        preSec = sec;

        // Seconds left until the boss returns, measured on the server clock.
        int time = (int)(_tileData.BossReturnAt - ClientModel.ServerNow);
        runningTimer = time >= 0;
        if (runningTimer)
        {
            bossTimer.text = UIHelper.RunningTimer(time);
            // Visibility is switched only on the first call; later ticks just rewrite the text
            // until the time goes negative.
            if (init)
            {
                bossTimer.transform.parent.gameObject.SetActive(true);
                objHasReturned.SetActive(false);
            }
        }
        else
        {
            bossTimer.transform.parent.gameObject.SetActive(false);
            objHasReturned.SetActive(true);
        }
    }

    public override void OnUIRefresh()
    {
        if (runningTimer)
        {
            int sec = (int)Time.time;
            // Whole seconds of Time.time gate the refresh, so the text changes at most once per
            // second.
            if (sec != preSec)
            {
                RefreshTimer(false);
            }
        }
    }
}
