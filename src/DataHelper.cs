/*
 * Computes game-rule numbers and display text for a Unity client from table records (the many
 * *Info.mapInfo lookups), the player's ClientModel and a CastleModel: resource output per hour,
 * gold, cash and time costs, hero stats and retirement rewards, equipment attributes, prices and
 * sort orders, plus rich-text lines for scout reports and combat turns. The per-hour producers
 * share one path: a base from land or a building-level table, plus percentage bonuses from the
 * staffed hero, research, VIP and kingdom, each truncated on its own, then scaled by castle
 * popularity and, for four of them, by worker fill. The text builders fill format strings that
 * come from client text and from table Effect fields. State lives only in static caches: combat
 * phrase arrays that CleanStringPatterns clears, hero exp ranges and sorted warlord titles built
 * on first use, and research-tree arrays that LoadLMRExpTree must fill before FindLMRExpTree or
 * FindLMRId run.
 */
using UnityEngine;
using System;
using Utility;
using System.Collections.Generic;
using MiniJSON;
using System.Text;

public static class DataHelper
{
    /// <summary>
    /// Eight-digit RRGGBBAA hex strings placed after "#" in the &lt;color&gt; rich-text tags that
    /// CombatTurnText emits; that method swaps HERO with HERO_ENEMY on its side test, so each value
    /// can colour either side's hero name.
    /// </summary>
    public const string COLOR_HERO = "00B050FF";
    public const string COLOR_HERO_ENEMY = "C00000FF";

    /// <summary>
    /// The CP pair colours the whole turn sentence around the hero names and is swapped together
    /// with the hero pair.
    /// </summary>
    public const string COLOR_CP = "7ED044FF";
    public const string COLOR_CP_ENEMY = "DA9694FF";

    /// <summary>
    /// Colour of the outer tag wrapped around both defend-action sentences; unlike the pairs above
    /// it is never swapped.
    /// </summary>
    public const string COLOR_ATK = "FFFF99FF";

    public const int INVENTORY_MAX_SLOT = 200;

#region LMC
    /// <summary>
    /// Scales a heroes' power figure by a modifier built from the highest soldier level and the top
    /// HP and damage research levels, and never returns less than heroesPower. The modifier is
    /// (maxSoldierLevel + 2.5 per damage-research level above 1 + 2.5 per HP-research level above
    /// 1) / 20, so it reaches 1.0 only when that sum reaches 20.
    /// </summary>
    public static int LMC_PowerForces(ClientModel client, int heroesPower)
    {
        // ForcePowerHelper.init runs first, ahead of the two findMaxLevel lookups below that go
        // through the same helper.
        ForcePowerHelper.init();
        float modPower = 0;
        PackSoldierLevel soldierLevel = client.BattleData.SoldierLevel;
        // Starting at 1 means an empty level pack, or one holding only zeros, still counts as
        // soldier level 1.
        int maxSoldierLevel = 1;
        for (int index = 0; index < soldierLevel.Count; index++)
        {
            if (soldierLevel[index] > maxSoldierLevel)
            {
                maxSoldierLevel = soldierLevel[index];
            }
        }
        int hpResearchLevel = ForcePowerHelper.findMaxLevelOfHpResearch(client);
        int dmgResearchLevel = ForcePowerHelper.findMaxLevelOfDMGResearch(client);
        modPower = maxSoldierLevel;
        // A research level of 0 adds nothing, and level 1 adds nothing either because each level
        // counts from (level - 1).
        if (dmgResearchLevel > 0)
        {
            modPower += (dmgResearchLevel - 1) * 2.5f;
        }
        if (hpResearchLevel > 0)
        {
            modPower += (hpResearchLevel - 1) * 2.5f;
        }
        // Example: max soldier level 10, damage research 3 and HP research 1 give 10 + 5 + 0 = 15,
        // then 15 / 20 = 0.75; with heroesPower 1000 the product is 750, so the Max below returns
        // 1000. Level 20 with both researches at 5 gives (20 + 10 + 10) / 20 = 2.0 and a result of
        // 2000.
        modPower /= 20;

        // The (int) cast truncates toward zero before the floor against heroesPower is applied.
        int power = (int)(heroesPower * modPower);
        return Mathf.Max(power, heroesPower);
    }

    /// <summary>
    /// Maps a mission id onto a 0-3 slot index by shifting back one place: ids 1, 2, 3 and 4 give
    /// 0, 1, 2 and 3, and id 0 also gives 3. Negative ids give negative results, since C# % keeps
    /// the dividend's sign.
    /// </summary>
    public static int LMC_MissionIdx(int missionId)
    {
        return (missionId + 3) % 4;
    }

    /// <summary>
    /// Reverse of LMC_MissionIdx for indexes 0-2, giving ids 1-3; index 3 gives 0, not 4, so a
    /// mission id of 4 round-trips to 0.
    /// </summary>
    public static int LMC_Mission(int missionIdx)
    {
        return (missionIdx + 1) % 4;
    }

    /// <summary>
    /// Gold to revive after a countdown: 20000 flat plus 200 per remaining second, so 30 seconds
    /// cost 26000.
    /// </summary>
    public static int LMC_CostRebornGold(int seconds)
    {
        return 20000 + seconds * 200;
    }

    /// <summary>
    /// Cash to revive: 5 plus one per started block of 25 seconds. 0 seconds cost 5, 26 seconds
    /// cost 5 + ceil(1.04) = 7, and 50 seconds also cost 7.
    /// </summary>
    public static int LMC_CostRebornCash(int seconds)
    {
        return 5 + Mathf.CeilToInt(seconds / 25f); 
    }

    /// <summary>
    /// Same shape as LMC_CostRebornCash with a higher floor and a shorter block: 10 plus one per
    /// started 15 seconds, so 60 seconds cost 14 and 61 seconds cost 15.
    /// </summary>
    public static int CoLoa_CostRebornCash(int seconds)
    {
      
        return 10 + Mathf.CeilToInt(seconds / 15f);
    }

    /// <summary>
    /// Gold counterpart of CoLoa_CostRebornCash: 100000 flat plus 1000 per second, so 30 seconds
    /// cost 130000.
    /// </summary>
    public static int CoLoa_CostRebornGold(int seconds)
    {
        return 100000 + seconds * 1000;
    }

    /// <summary>
    /// Tile ids run row by row across 13 columns; the row is 3 minus the integer row index, so it
    /// counts down from 3. Tile 0 is row 3 and tile 45 is row 0. LMC_CellId undoes this.
    /// </summary>
    public static int LMC_Row(int tileId)
    {
        return -(tileId / 13 - 3);
    }

    /// <summary>
    /// Column relative to the middle of a 13-wide row: tile 0 is column -6, tile 45 is column 0 and
    /// tile 51 is column 6.
    /// </summary>
    public static int LMC_Col(int tileId)
    {
        return tileId % 13 - 6;
    }

    /// <summary>
    /// Inverse of LMC_Row and LMC_Col: shifts the column back to 0-12 and the row back to a 0-based
    /// row index before flattening. Example: (0, 0) becomes row 3, column 6, so 3 * 13 + 6 = 45,
    /// matching the two methods above. A column outside -6..6 spills into the neighbouring row.
    /// </summary>
    public static int LMC_CellId(int r, int c)
    {
        c += 6;
        r = -r + 3;
        return r * 13 + c;
    }
#endregion

#region Shop
    /// <summary>
    /// TryGetValue sets c to 0 when the item id is missing, so an absent item reads as a count of
    /// 0.
    /// </summary>
    public static int GetItemCount(int itemId, GuildWarShopDataSource dataSource) 
    {
        int c = 0;
        dataSource.Items.Dictionary.TryGetValue(itemId, out c);
        return c;
    }

    /// <summary>
    /// Checks the key first so a shop id that was never bought reads as 0; the cash-bought count
    /// and GetDelayItemTime below follow the same pattern over their own dictionaries.
    /// </summary>
    public static int GetBoughtItemResCount(int shopId, GuildWarShopDataSource dataSource) 
    {
        if (dataSource.ResBoughtItems.Dictionary.ContainsKey(shopId))
        {
            return dataSource.ResBoughtItems[shopId];
        }
        return 0;
    }

    public static int GetBoughtItemCashCount(int shopId, GuildWarShopDataSource dataSource)
    {
        if (dataSource.CashBoughtItems.Dictionary.ContainsKey(shopId))
        {
            return dataSource.CashBoughtItems[shopId];
        }
        return 0;
    }

    /// <summary>
    /// Returns the stored delay for an item, or 0 when the data source has no entry for it.
    /// </summary>
    public static int GetDelayItemTime(int itemId, GuildWarShopDataSource dataSource)
    {
        if (dataSource.DelayItems.Dictionary.ContainsKey(itemId))
        {
            return dataSource.DelayItems[itemId];
        }
        return 0;
    }
#endregion

#region ScoutReport
    /// <summary>
    /// Label that opens one scout line: the resource and equipment types take a table name plus ":
    /// ", while the popularity type takes client text 393 plus a space only. Any other type returns
    /// an empty string, which ScoutInfo then appends unchanged.
    /// </summary>
    public static string ScoutResourcesType(int scoutType)
    {
        switch (scoutType)
        {
            case (int)ScoutReportResultActivity.RESOURCE_TYPE:
                return string.Format("{0}: ", ResourceTypeInfo.mapInfo[4].Name);
            case (int)ScoutReportResultActivity.PEASANT_TYPE:
                return string.Format("{0}: ", ResourceTypeInfo.mapInfo[3].Name);
            case (int)ScoutReportResultActivity.POPULARITY_TYPE:
                return string.Format("{0} ", TextData.getClientText(393));
            case (int)ScoutReportResultActivity.SHIELD_TYPE:
                return string.Format("{0}: ", ResourceTypeInfo.mapInfo[33].Name);
            case (int)ScoutReportResultActivity.BOW_TYPE:
                return string.Format("{0}: ", ResourceTypeInfo.mapInfo[32].Name);
            case (int)ScoutReportResultActivity.HORSE_TYPE:
                return string.Format("{0}: ", ResourceTypeInfo.mapInfo[30].Name);
            case (int)ScoutReportResultActivity.SHIP_TYPE:
                return string.Format("{0}: ", ResourceTypeInfo.mapInfo[34].Name);
            case (int)ScoutReportResultActivity.ELEPHANT_TYPE:
                return string.Format("{0}: ", ResourceTypeInfo.mapInfo[31].Name);
        }
        return string.Empty;
    }

    /// <summary>
    /// Buckets a soldier level into a displayed range with thresholds every three levels, checked
    /// from the top: 13 and above shows "24-30", 10-12 shows "19-24", 7-9 shows "13-18", 4-6 shows
    /// "7-12", and anything lower, including 0 and negatives, shows "1-6".
    /// </summary>
    public static string ScoutSoldierLevelRange(int level)
    {
        if (level >= 13)
            return "24-30";
        if (level >= 10)
            return "19-24";
        if (level >= 7)
            return "13-18";
        if (level >= 4)
            return "7-12";
        return "1-6";
    }

    /// <summary>
    /// Formats one entry of a scout report as a bullet line. The shape of data depends on
    /// scoutType: a string or number for the resource-style types, a list of hero ids, or a list of
    /// per-hero lists whose fields grow with each richer hero type. An unknown type yields just the
    /// bullet. The hero lists are sorted in place, so the caller's list order changes.
    /// </summary>
    public static string ScoutInfo(int scoutType, object data)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("• ");
        switch (scoutType)
        {
            case (int)ScoutReportResultActivity.RESOURCE_TYPE:
            case (int)ScoutReportResultActivity.PEASANT_TYPE:
            case (int)ScoutReportResultActivity.POPULARITY_TYPE:
            case (int)ScoutReportResultActivity.SHIELD_TYPE:
            case (int)ScoutReportResultActivity.BOW_TYPE:
            case (int)ScoutReportResultActivity.HORSE_TYPE:
            case (int)ScoutReportResultActivity.SHIP_TYPE:
            case (int)ScoutReportResultActivity.ELEPHANT_TYPE:
                // All eight resource-style types share one body; only the label from
                // ScoutResourcesType differs.
                builder.Append(DataHelper.ScoutResourcesType(scoutType)); 
                // A string value is shown as sent, which lets a report carry text in place of a
                // number.
                if (data is string)
                {
                    builder.Append(data);
                }
                else
                {
                    // The unboxing cast needs a boxed long, which is what MiniJSON produces for
                    // whole JSON numbers; FormatNumber then renders it.
                    builder.Append(((long)data).FormatNumber());
                }
                break;
            case (int)ScoutReportResultActivity.ALL_HERO_CASTLE:
                {
                    // Client text 394 opens every hero section; the five hero cases differ in the
                    // fields each entry carries.
                    builder.AppendFormat(string.Format("{0} ", TextData.getClientText(394)));
                    List<object> heroIds = data as List<object>;
                    if (heroIds.Count > 0)
                    {
                        // Sorts the ids by hero name with string.CompareTo, which follows the
                        // current culture; ids go through Convert.ToInt32 because MiniJSON hands
                        // whole numbers back as long.
                        heroIds.Sort(delegate(object x, object y)
                        {
                            HeroInfo hx = HeroInfo.mapInfo[Convert.ToInt32(x)];
                            HeroInfo hy = HeroInfo.mapInfo[Convert.ToInt32(y)];
                            return hx.Name.CompareTo(hy.Name);
                        });
                        // The first name goes in without a separator and the loop prefixes each
                        // later one with ", ", so two heroes read "A, B" with no trailing comma.
                        // An empty list leaves only the label.
                        HeroInfo hInfo = HeroInfo.mapInfo[Convert.ToInt32(heroIds[0])];
                        builder.Append(UIHelper.HeroName(hInfo));
                        for (int i = 1; i < heroIds.Count; i++)
                        {
                            builder.Append(", ");
                            hInfo = HeroInfo.mapInfo[Convert.ToInt32(heroIds[i])];
                            builder.Append(UIHelper.HeroName(hInfo));
                        }
                    }
                    break;
                }
            case (int)ScoutReportResultActivity.ALL_HERO_CASTLE_AND_LEVEL:
                {
                    builder.AppendFormat(string.Format("{0} ", TextData.getClientText(394)));
                    List<object> heros = data as List<object>;
                    if (heros.Count > 0)
                    {
                        // Each entry here is a list [heroId, level]; the sort reads the hero id at
                        // index 0.
                        heros.Sort(delegate(object x, object y)
                        {
                            List<object> _x = x as List<object>;
                            List<object> _y = y as List<object>;
                            HeroInfo hx = HeroInfo.mapInfo[Convert.ToInt32(_x[0])];
                            HeroInfo hy = HeroInfo.mapInfo[Convert.ToInt32(_y[0])];
                            return hx.Name.CompareTo(hy.Name);
                        });

                        List<object> item = heros[0] as List<object>;
                        HeroInfo hInfo = HeroInfo.mapInfo[Convert.ToInt32(item[0])];
                        // Two-stage format: the doubled braces survive this string.Format as
                        // single braces, so if client text 395 were X the result is "{0} (X:
                        // {1})", which the AppendFormat calls below fill with the hero name and
                        // level.
                        string format = string.Format("{{0}} ({0}: {{1}})", TextData.getClientText(395));
                        // A level sent as a string is shown as is; any other value goes through
                        // Convert.ToInt32 and FormatNumberDecimal.
                        builder.AppendFormat(format, UIHelper.HeroName(hInfo), item[1] is string ? item[1] : Convert.ToInt32(item[1]).FormatNumberDecimal());
                        for (int i = 1; i < heros.Count; i++)
                        {
                            builder.Append(", ");
                            item = heros[i] as List<object>;
                            hInfo = HeroInfo.mapInfo[Convert.ToInt32(item[0])];
                            builder.AppendFormat(format, UIHelper.HeroName(hInfo), item[1] is string ? item[1] : Convert.ToInt32(item[1]).FormatNumberDecimal());
                        }
                    }
                    break;
                }
            case (int)ScoutReportResultActivity.ALL_HERO_CASTLE_LEVEL_POSITION:
                {
                    builder.AppendFormat(string.Format("{0} ", TextData.getClientText(394)));
                    List<object> heros = data as List<object>;
                    // Entries are [position, heroId, level] and are printed in the order received,
                    // each on a new line with the text 396 label and the position underlined. The
                    // doubled braces again become placeholders: {0} position, {1} name, {2} level.
                    string colorFormat = string.Format("\n<u>{0} {{0}}</u>: {{1}} ({1}: {{2}})", TextData.getClientText(396), TextData.getClientText(395));
                    for (int i = 0; i < heros.Count; i++)
                    {
                        List<object> item = heros[i] as List<object>;
                        // Position arrives zero-based and is shown one-based, so 0 prints as 1.
                        int index = Convert.ToInt32(item[0]) + 1;
                        HeroInfo hInfo = HeroInfo.mapInfo[Convert.ToInt32(item[1])];
                        object levelObj = item[2] is string ? item[2] : Convert.ToInt32(item[2]).FormatNumberDecimal();
                        builder.AppendFormat(colorFormat, index, UIHelper.HeroName(hInfo), levelObj);
                    }
                    break;
                }
            case (int)ScoutReportResultActivity.ALL_HERO_CASTLE_LEVEL_TROOPS:
                {
                    builder.AppendFormat(string.Format("{0} ", TextData.getClientText(394)));
                    List<object> heros = data as List<object>;
                    // Adds a fourth field, the soldier type, after " - "; placeholder {3} takes
                    // it.
                    string colorFormat = string.Format("\n<u>{0} {{0}}</u>: {{1}} ({1}: {{2}}) - {{3}}", TextData.getClientText(396), TextData.getClientText(395));
                    for (int i = 0; i < heros.Count; i++)
                    {
                        List<object> item = heros[i] as List<object>;
                        int index = Convert.ToInt32(item[0]) + 1;
                        HeroInfo hInfo = HeroInfo.mapInfo[Convert.ToInt32(item[1])];
                        object levelObj = item[2] is string ? item[2] : Convert.ToInt32(item[2]).FormatNumberDecimal();
                        // A soldier given as a string is shown raw; otherwise it is a SoldierInfo
                        // id whose Name is printed.
                        object soldierObj = item[3] is string ? item[3] : SoldierInfo.mapInfo[Convert.ToInt32(item[3])].Name;
                        builder.AppendFormat(colorFormat, index, UIHelper.HeroName(hInfo), levelObj, soldierObj);
                    }
                    break;
                }
            case (int)ScoutReportResultActivity.ALL_HERO_CASTLE_LEVEL_TROOPS_SOLDIERPOWER:
                {
                    builder.AppendFormat(string.Format("{0} ", TextData.getClientText(394)));
                    List<object> heros = data as List<object>;
                    // The fifth field, item[4], fills the "Lv." slot untouched, whatever its type.
                    string colorFormat = string.Format("\n<u>{0} {{0}}</u>: {{1}} ({1}: {{2}}) - {{3}} (Lv. {{4}})", TextData.getClientText(396), TextData.getClientText(395));
                    for (int i = 0; i < heros.Count; i++)
                    {
                        List<object> item = heros[i] as List<object>;
                        int index = Convert.ToInt32(item[0]) + 1;
                        HeroInfo hInfo = HeroInfo.mapInfo[Convert.ToInt32(item[1])];
                        object levelObj = item[2] is string ? item[2] : Convert.ToInt32(item[2]).FormatNumberDecimal();
                        object soldierObj = item[3] is string ? item[3] : SoldierInfo.mapInfo[Convert.ToInt32(item[3])].Name;
                        builder.AppendFormat(colorFormat, index, UIHelper.HeroName(hInfo), levelObj, soldierObj, item[4]);
                    }
                    break;
                }
            case (int)ScoutReportResultActivity.ALL_HERO_CASTLE_LEVEL_TROOPS_TROOPPOWER:
                {
                    builder.AppendFormat(string.Format("{0} ", TextData.getClientText(394)));
                    List<object> heros = data as List<object>;
                    // Adds client text 397 and a sixth placeholder for the troop power, printed
                    // after "~".
                    string colorFormat = string.Format("\n<u>{0} {{0}}</u>: {{1}} ({1}: {{2}}) - {{3}} (Lv. {{4}}, {2}: ~{{5}})", TextData.getClientText(396), TextData.getClientText(395), TextData.getClientText(397));
                    for (int i = 0; i < heros.Count; i++)
                    {
                        List<object> item = heros[i] as List<object>;
                        int index = Convert.ToInt32(item[0]) + 1;
                        HeroInfo hInfo = HeroInfo.mapInfo[Convert.ToInt32(item[1])];
                        object levelObj = item[2] is string ? item[2] : Convert.ToInt32(item[2]).FormatNumberDecimal();
                        object soldierObj = item[3] is string ? item[3] : SoldierInfo.mapInfo[Convert.ToInt32(item[3])].Name;
                        // The as cast gives null when item[4] is not a string, and AppendFormat
                        // prints a null argument as empty text.
                        string soldierPower = item[4] as string;
                        // Troop power is numeric here: converted to int and then formatted, unlike
                        // item[4] above.
                        string troopPower = Convert.ToInt32(item[5]).FormatNumber();
                        builder.AppendFormat(colorFormat, index, UIHelper.HeroName(hInfo), levelObj, soldierObj, soldierPower, troopPower);
                    }
                    break;
                }
        }
        return builder.ToString();
    }

    /// <summary>
    /// Turns a JSON object of scout results into text: each key is a scout type written as a
    /// decimal string and each value is that type's data for ScoutInfo. Keys are sorted numerically
    /// so sections come out in type order, and every section ends in a newline, including the last.
    /// </summary>
    public static string ScoutReport(string report)
    {
        StringBuilder builder = new StringBuilder();
        Dictionary<string, object> deserializeReport = Json.Deserialize(report) as Dictionary<string, object>;
        List<string> keys = new List<string>(deserializeReport.Keys);
        // Numeric comparison keeps "10" after "9", which an ordinal string sort would not;
        // int.Parse throws on a key that is not a whole number.
        keys.Sort(delegate(string x, string y)
        {
            return int.Parse(x).CompareTo(int.Parse(y));
        });

        foreach (string key in keys)
        {
            // Each section is followed by a newline; the hero position sections already start each
            // hero on its own line, so they span several lines.
            builder.AppendFormat("{0}\n", DataHelper.ScoutInfo(int.Parse(key), deserializeReport[key]));
        }
        return builder.ToString();
    }
#endregion

    /// <summary>
    /// Linear scan of the soldier detail table for the record of a given soldier type and level;
    /// the first match in the dictionary's enumeration order wins. With no match it falls back to
    /// id 17, so SoldierDmg and SoldierHP read that record instead.
    /// </summary>
    public static int FindSoldierDetailId(int soldierId, int soldierLevel)
    {
        foreach (SoldierDetailInfo info in SoldierDetailInfo.mapInfo.Values)
        {
            if (info.Type == soldierId && info.Level == soldierLevel)
            {
                return info.id;
            }
        }
        return 17;
    }

    /// <summary>
    /// Damage per soldier: the table damage for this type and level plus the flat research bonus
    /// stored per soldier type, then raised by a percentage made of VIP bonus 5 and the kingdom's
    /// soldier bonus.
    /// </summary>
    public static int SoldierDmg(int soldierId, int soldierLevel, ClientModel client)
    {
        int infoId = FindSoldierDetailId(soldierId, soldierLevel);
        SoldierDetailInfo info = SoldierDetailInfo.mapInfo[infoId];
        PackResearchSoldierDmg packSoldierDmg = client.BattleData.PackSoldierDmg;
        int baseDmg = info.Dmg + packSoldierDmg[soldierId];

        int vipBonus = client.GetVIPBonus(5);
        // SoldierBonus is read as a pair: index 0 names the favoured soldier type and index 1 its
        // percent; any other type gets 0.
        int soldierBonus = client.KingdomInfo.SoldierBonus[0] == soldierId ? client.KingdomInfo.SoldierBonus[1] : 0;
        // The percentages are summed before use and the bonus part is truncated. Example: base 100
        // with VIP 10 and soldier bonus 20 gives 100 + (int)(30 * 100 / 100f) = 130; base 33 with
        // 10 gives 33 + (int)3.3 = 36.
        return baseDmg + (int)((vipBonus + soldierBonus) * baseDmg / 100f);
    }

    /// <summary>
    /// HP per soldier, built like SoldierDmg but with VIP bonus 6 and a season-based boost in place
    /// of the kingdom soldier bonus.
    /// </summary>
    public static int SoldierHP(int soldierId, int soldierLevel, ClientModel client)
    {
        int infoId = FindSoldierDetailId(soldierId, soldierLevel);
        SoldierDetailInfo info = SoldierDetailInfo.mapInfo[infoId];
        PackResearchSoldierHp soldierHp = client.BattleData.PackSoldierHp;
        int baseHp = info.HP + soldierHp[soldierId];

        int vipBonus = client.GetVIPBonus(6);
        // Adds 15 percent while GameModel.Season is 1. Example: base 200 with VIP 5 in that season
        // gives 200 + (int)(20 * 200 / 100f) = 240.
        int bonusBoost = client.GameModel.Season == 1 ? 15 : 0;
        return baseHp + (int)((vipBonus + bonusBoost) * baseHp / 100f);
    }

    /// <summary>
    /// Checks that the first numBases troop slots form a valid line-up: at least one slot must be
    /// deployed (hero, soldier type and a positive count), and no deployed slot may follow an empty
    /// one. So deployed, deployed, empty passes; empty, deployed fails; deployed, empty, deployed
    /// fails; all empty, or numBases 0, fails.
    /// </summary>
    public static bool IsFightingForcesValid(ArmyForceParams forcesData, int numBases)
    {
        bool hasEmptyBase = false;
        bool hasDeployedBase = false;
        for (int i = 0; i < numBases; i++)
        {
            PackTroopParams packTroop = forcesData.GetTroop(i);
            if (packTroop.HeroId > 0 && packTroop.SoldierId > 0 && packTroop.DeployedNumber > 0)
            {
                hasDeployedBase = true;
                // Once an empty slot has been seen, any later deployed slot ends the check with
                // false.
                if (hasEmptyBase)
                {
                    return false;
                }
            }
            else
            {
                hasEmptyBase = true;
            }
        }

        // Reaching here means no gap came before a deployed slot; the result still needs at least
        // one deployed slot.
        return hasDeployedBase;
    }

    /// <summary>
    /// Builds the rich-text sentence for one turn of a recorded fight. Colours are chosen for the
    /// acting side, the action code picks the sentence shape, and names come from the hero, skill
    /// and soldier tables. Random phrases from String1-String8 fill the verb slots, so the same
    /// turn can read differently on each call. An unknown action code returns an empty string.
    /// </summary>
    public static string CombatTurnText(FightingScript fightingScript, int round, int turn)
    {
        CombatTurnPack turnPack = fightingScript.Rounds[round].Turns[turn];
        string colorHero = DataHelper.COLOR_HERO;
        string colorHeroEnemy = DataHelper.COLOR_HERO_ENEMY;

        string colorCP = DataHelper.COLOR_CP;
        string colorCPEnemy = DataHelper.COLOR_CP_ENEMY;
        // Entry 36 of the turn pack is read by raw key; a positive value flips the side test
        // below.
        int attackerCastleId2 = turnPack[36];
        bool isDefender2 = attackerCastleId2 > 0;
        // An exclusive-or of IsAttacker and the entry-36 flag: when exactly one holds, the colours
        // swap so the acting hero gets COLOR_HERO_ENEMY and the target COLOR_HERO, with the CP
        // pair following.
        if (fightingScript.IsAttacker && !isDefender2 || !fightingScript.IsAttacker && isDefender2)
        {
            colorHero = DataHelper.COLOR_HERO_ENEMY;
            colorHeroEnemy = DataHelper.COLOR_HERO;
            colorCP = DataHelper.COLOR_CP_ENEMY;
            colorCPEnemy = DataHelper.COLOR_CP;
        }

        StringBuilder builder = new StringBuilder();

        int attackerCode = turnPack[(int)CombatTurnData.TURN_CODE];
        switch (attackerCode)
        {
            case (int)CombatActionCode.ACTION_NORMAL: // ATTACK
                int attackerHero1 = turnPack[(int)CombatTurnData.ATTACKER_HERO_ID];
                int cp1 = turnPack[(int)CombatTurnData.ATTACKER_CP_ID];

                int dmg = turnPack[(int)CombatTurnData.ATTACKER_CP_VALUE];
                int soldier = turnPack[(int)CombatTurnData.ALIVE_SOLDIER_ID];
                int defenderHero = turnPack[(int)CombatTurnData.DEFENDER_HERO_ID];
                // The outer tag colours the whole line with colorCP and inner tags colour the two
                // hero names; the String.Empty arguments fill the {2} and {11} slots placed before
                // each name. The skill's effect text from CPDmgEffectText closes the sentence.
                builder.AppendFormat("<color=#{0}><color=#{1}>{2}{3}</color> {4} {5}, {6} {7} {8} {9} <color=#{10}>{11}{12}</color> {13}</color>",
                    colorCP,
                    colorHero,
                    String.Empty,
                    HeroInfo.mapInfo[attackerHero1].Name,
                    String1(),
                    ChienPhapInfo.mapInfo[cp1].Name,
                    String2(),
                    dmg.FormatNumber(),
                    SoldierInfo.mapInfo[soldier].Name,
                    String3(),
                    colorHeroEnemy,
                    String.Empty,
                    HeroInfo.mapInfo[defenderHero].Name,
                    CPDmgEffectText(fightingScript, turnPack, cp1, colorHero, colorHeroEnemy, colorCP, colorCPEnemy));
                break;
            // Dodge prints attacker, phrase and skill name followed straight by the effect text,
            // with no damage figures.
            case (int)CombatActionCode.ACTION_DODGE: // Dodge
                int attackerHero3 = turnPack[(int)CombatTurnData.ATTACKER_HERO_ID];
                int cp3 = turnPack[(int)CombatTurnData.ATTACKER_CP_ID];
                builder.AppendFormat("<color=#{0}><color=#{1}>{2}{3}</color> {4} {5} {6}</color>",
                    colorCP,
                    colorHero,
                    String.Empty,
                    HeroInfo.mapInfo[attackerHero3].Name,
                    String1(),
                    ChienPhapInfo.mapInfo[cp3].Name,
                    CPDmgEffectText(fightingScript, turnPack, cp3, colorHero, colorHeroEnemy, colorCP, colorCPEnemy));
                break;
            // Miss ends with the String4 phrase in place of effect text, so CPDmgEffectText is not
            // called.
            case (int)CombatActionCode.ACTION_MISS: // Miss
                int attackerHero4 = turnPack[(int)CombatTurnData.ATTACKER_HERO_ID];
                int cp4 = turnPack[(int)CombatTurnData.ATTACKER_CP_ID];
                builder.AppendFormat("<color=#{0}><color=#{1}>{2}{3}</color> {4} {5}, {6}</color>",
                    colorCP,
                    colorHero,
                    String.Empty,
                    HeroInfo.mapInfo[attackerHero4].Name,
                    String1(),
                    ChienPhapInfo.mapInfo[cp4].Name,
                    String4());
                break;
            // Defend sentence: the attacker's count, then the defender's, wrapped in a COLOR_ATK
            // tag opened before and closed after it. DEFENDER_KILLED fills the attacker-side
            // number and DEFENDER_KILLED_HP the defender-side one.
            case (int)CombatActionCode.ACTION_DEFEND: // defender hit
                int attackerHero5 = turnPack[(int)CombatTurnData.ATTACKER_HERO_ID];
                int attackerSoldierId = turnPack[(int)CombatTurnData.ATTACKER_SOLDIER_ID];
                int dmg5 = turnPack[(int)CombatTurnData.DEFENDER_KILLED];

                int defenderHero1 = turnPack[(int)CombatTurnData.DEFENDER_HERO_ID];
                int defenderHero1SoldierId = turnPack[(int)CombatTurnData.DEFENDER_SOLDIER_ID];
                int defenderHero1Soldiers = turnPack[(int)CombatTurnData.DEFENDER_KILLED_HP];

                builder.AppendFormat("<color=#{0}>", COLOR_ATK);

                builder.AppendFormat("<color=#{0}>{1}{2}</color> {3} {4} {5} {6} {7} {8} {9} <color=#{10}>{11}{12}</color>.",
                    colorHero,
                    String.Empty,
                    HeroInfo.mapInfo[attackerHero5].Name,
                    String5(),
                    dmg5.FormatNumber(),
                    SoldierInfo.mapInfo[attackerSoldierId].Name,
                    String6(),
                    defenderHero1Soldiers.FormatNumber(),
                    SoldierInfo.mapInfo[defenderHero1SoldierId].Name,
                    String7(),
                    colorHeroEnemy,
                    String.Empty,
                    HeroInfo.mapInfo[defenderHero1].Name
                );

                builder.AppendFormat("</color>");
                break;
            // Same layout as ACTION_DEFEND; only the middle phrase comes from String8 instead of
            // String6.
            case (int)CombatActionCode.ACTION_DEFEND2: // defender hit
                int attackerHero6 = turnPack[(int)CombatTurnData.ATTACKER_HERO_ID];
                int attackerSoldierId6 = turnPack[(int)CombatTurnData.ATTACKER_SOLDIER_ID];
                int dmg6 = turnPack[(int)CombatTurnData.DEFENDER_KILLED];

                int defenderHero16 = turnPack[(int)CombatTurnData.DEFENDER_HERO_ID];
                int defenderHero1SoldierId6 = turnPack[(int)CombatTurnData.DEFENDER_SOLDIER_ID];
                int defenderHero1Soldiers6 = turnPack[(int)CombatTurnData.DEFENDER_KILLED_HP];

                builder.AppendFormat("<color=#{0}>", COLOR_ATK);

                builder.AppendFormat("<color=#{0}>{1}{2}</color> {3} {4} {5} {6} {7} {8} {9} <color=#{10}>{11}{12}</color>.",
                    colorHero,
                    String.Empty,
                    HeroInfo.mapInfo[attackerHero6].Name,
                    String5(),
                    dmg6.FormatNumber(),
                    SoldierInfo.mapInfo[attackerSoldierId6].Name,
                    String8(),
                    defenderHero1Soldiers6.FormatNumber(),
                    SoldierInfo.mapInfo[defenderHero1SoldierId6].Name,
                    String7(),
                    colorHeroEnemy,
                    String.Empty,
                    HeroInfo.mapInfo[defenderHero16].Name
                );

                builder.AppendFormat("</color>");
                break;
        }
        return builder.ToString();
    }

    /// <summary>
    /// Fills a skill's effect format string (Effect, or EffectSpecial in some branches) from table
    /// data with this turn's values. Each case passes arguments in the order that skill's string
    /// expects, so changing a case means changing its table text in step. Skills without a case
    /// return their Effect text unformatted, so any placeholders in it stay as written.
    /// </summary>
    public static string CPDmgEffectText(FightingScript fightingScript, CombatTurnPack turnPack, int cpId, string colorHero, string colorHeroEnemy, string colorCP, string colorCPEnemy)
    {
        // The table record is fetched before the switch, so every case, including default, reads
        // cpId from ChienPhapInfo.mapInfo.
        ChienPhapInfo cpInfo = ChienPhapInfo.mapInfo[cpId];
        switch (cpId)
        {
            case (int)ChienPhap.TreoThuong:
                StringBuilder builder0 = new StringBuilder();
                int dmg6 = turnPack[(int)CombatTurnData.ATTACKER_CP_VALUE];
                int soldierId6 = turnPack[(int)CombatTurnData.ALIVE_SOLDIER_ID];
                int defenderHero6 = turnPack[(int)CombatTurnData.DEFENDER_HERO_ID];

                // Argument order is damage, soldier name, enemy colour, an empty prefix and the
                // defender's name, matching {0}-{4} in this skill's Effect.
                builder0.AppendFormat(cpInfo.Effect, dmg6.FormatNumber(), SoldierInfo.mapInfo[soldierId6].Name, colorHeroEnemy, String.Empty, HeroInfo.mapInfo[defenderHero6].Name);
                
                return builder0.ToString();
            case (int)ChienPhap.ThuTen:
                StringBuilder builder = new StringBuilder();
                // These four numbers are passed without FormatNumber, so they print in the default
                // integer format.
                int dmgFormer2 = turnPack[(int)CombatTurnData.CP_ADDITIONAL_1];
                int dmg2 = turnPack[(int)CombatTurnData.CP_ADDITIONAL_2];
                int dmgFormer2_1 = turnPack[(int)CombatTurnData.CP_FORMER_DMG];
                int dmg2_1 = turnPack[(int)CombatTurnData.CP_DMG];
                builder.AppendFormat(cpInfo.Effect,
                    dmgFormer2,
                    dmg2,
                    dmgFormer2_1,
                    dmg2_1);
                return builder.ToString();
            case (int)ChienPhap.TriBenhLong:
                StringBuilder builder5 = new StringBuilder();
                int dmg5 = turnPack[(int)CombatTurnData.CP_DEFENDER_DMG];
                int damage5 = turnPack[(int)CombatTurnData.DAMAGE];
                int remain5 = turnPack[(int)CombatTurnData.DEFENDER_REMAIN_HP];
                int soldier5 = turnPack[(int)CombatTurnData.SECONDARY_SOLDIER_ID];
                builder5.AppendFormat(cpInfo.Effect,
                    dmg5,
                    damage5,
                    remain5,
                    soldier5);
                return builder5.ToString();
            case (int)ChienPhap.TriThuatLong:
                StringBuilder builder2 = new StringBuilder();
                int value6 = turnPack[(int)CombatTurnData.FIREDUST_DMG];
                int dmg = turnPack[(int)CombatTurnData.CP_ADDITIONAL_1];
                builder2.AppendFormat(cpInfo.Effect, value6, dmg);
                return builder2.ToString();
            case (int)ChienPhap.PhaoBan:
                StringBuilder fireDustBuilder = new StringBuilder();
                int defenders = turnPack[(int)CombatTurnData.FIREDUST_DMG];
                int defenderHero8 = turnPack[(int)CombatTurnData.DEFENDER_HERO_ID];
                // IS_DEFENDING selects the special text; without it the plain Effect gets the
                // defender count, enemy colour, name and damage.
                bool defending = turnPack[(int)CombatTurnData.IS_DEFENDING] > 0;
                if (defending)
                {
                    // DEFENDER_FIRST selects which set of turn fields holds the blocked, killed
                    // and remaining numbers, and whose name fills the second colour slot: the
                    // defender's again when set, the attacker's in the acting colour when not.
                    bool letActiveColor = turnPack[(int)CombatTurnData.DEFENDER_FIRST] > 0;
                    int blocked = letActiveColor ? turnPack[(int)CombatTurnData.CP_DEFENDER_DMG] : turnPack[(int)CombatTurnData.FIREDUST_BLOCKED_DMG];
                    int killed = letActiveColor ? turnPack[(int)CombatTurnData.DAMAGE] : turnPack[(int)CombatTurnData.CP_ADDITIONAL_1];
                    int remain = letActiveColor ? turnPack[(int)CombatTurnData.DEFENDER_REMAIN_HP] : turnPack[(int)CombatTurnData.DEFENDER_KILLED_HP_BLOCKED];
                    if (letActiveColor)
                    {
                        fireDustBuilder.AppendFormat(cpInfo.EffectSpecial, 
                            defenders, 
                            colorHeroEnemy,
                            String.Empty,
                            HeroInfo.mapInfo[defenderHero8].Name,
                            colorHeroEnemy,
                            HeroInfo.mapInfo[defenderHero8].Name, 
                            blocked,
                            killed,
                            remain);
                    }
                    else
                    {
                        // Both branches pass nine arguments in the same order, so EffectSpecial's
                        // placeholders stay aligned whichever branch runs.
                        int attackerHero = turnPack[(int)CombatTurnData.ATTACKER_HERO_ID];
                        fireDustBuilder.AppendFormat(cpInfo.EffectSpecial,
                            defenders,
                            colorHeroEnemy,
                            String.Empty,
                            HeroInfo.mapInfo[defenderHero8].Name,
                            colorHero,
                            HeroInfo.mapInfo[attackerHero].Name,
                            blocked,
                            killed,
                            remain); 
                    }
                }
                else
                {
                    int dmg8 = turnPack[(int)CombatTurnData.CP_DEFENDER_DMG];
                    fireDustBuilder.AppendFormat(cpInfo.Effect,
                        defenders,
                        colorHeroEnemy,
                        String.Empty,
                        HeroInfo.mapInfo[defenderHero8].Name,
                        dmg8);
                }
                return fireDustBuilder.ToString();
            case (int)ChienPhap.ThuongTheoLong:
                StringBuilder builder10 = new StringBuilder();
                int defenderHero10 = turnPack[(int)CombatTurnData.DEFENDER_HERO_ID];
                int dmg10 = turnPack[(int)CombatTurnData.CP_DEFENDER_DMG];
                int damage10 = turnPack[(int)CombatTurnData.DAMAGE];
                int remain10 = turnPack[(int)CombatTurnData.DEFENDER_REMAIN_HP];
                int soldier10 = turnPack[(int)CombatTurnData.SECONDARY_SOLDIER_ID];
                builder10.AppendFormat(cpInfo.Effect,
                    colorHeroEnemy,
                    String.Empty,
                    HeroInfo.mapInfo[defenderHero10].Name,
                    dmg10,
                    damage10,
                    remain10,
                    soldier10);
                return builder10.ToString();
            case (int)ChienPhap.LoanQuan:
                StringBuilder builder3 = new StringBuilder();
                int dmg12 = turnPack[(int)CombatTurnData.CP_ADDITIONAL_1];
                int value12 = turnPack[(int)CombatTurnData.FIREDUST_DMG];
                builder3.AppendFormat(cpInfo.Effect, dmg12, value12);
                return builder3.ToString();
            case (int)ChienPhap.LyenZhulong:
                int defenderHero14 = turnPack[(int)CombatTurnData.DEFENDER_HERO_ID];
                int reduction14 = turnPack[(int)CombatTurnData.CP_ADDITIONAL_3];
                int numEffectTurn14 = turnPack[(int)CombatTurnData.CP_ALIVE_TURN2];
                StringBuilder builder14 = new StringBuilder();
                builder14.AppendFormat(cpInfo.Effect,
                    colorHeroEnemy,
                    HeroInfo.mapInfo[defenderHero14].Name,
                    reduction14,
                    numEffectTurn14);
                return builder14.ToString();
            case (int)ChienPhap.XungKichLuyen:
                int defenderHero15 = turnPack[(int)CombatTurnData.DEFENDER_HERO_ID];
                int dmg15 = turnPack[(int)CombatTurnData.CP_DEFENDER_DMG];
                int damage15 = turnPack[(int)CombatTurnData.DAMAGE];
                int remain15 = turnPack[(int)CombatTurnData.DEFENDER_REMAIN_HP];
                int soldier15 = turnPack[(int)CombatTurnData.SECONDARY_SOLDIER_ID];
                int numEffectTurn15 = turnPack[(int)CombatTurnData.CP_ALIVE_TURN];
                StringBuilder builder15 = new StringBuilder();
                builder15.AppendFormat(cpInfo.Effect,
                    colorHeroEnemy,
                    HeroInfo.mapInfo[defenderHero15].Name,
                    dmg15,
                    damage15,
                    remain15,
                    soldier15,
                    numEffectTurn15);
                return builder15.ToString();
            case (int)ChienPhap.TruQingLiang:
                StringBuilder builder16 = new StringBuilder();
                int defenderHero16 = turnPack[(int)CombatTurnData.DEFENDER_HERO_ID];
                int reducedDmg =0;
                // TryGetValue leaves reducedDmg at 0 when CP_GUARD_SOLDIER is absent, so a turn
                // without that key takes the plain Effect branch.
                turnPack.Dictionary.TryGetValue((int)CombatTurnData.CP_GUARD_SOLDIER, out reducedDmg);
                if (reducedDmg > 0)
                {
                    // A positive value switches to EffectSpecial, which gets only the enemy colour
                    // and the defender's name.
                    builder16.AppendFormat(cpInfo.EffectSpecial, colorHeroEnemy, HeroInfo.mapInfo[defenderHero16].Name);
                }
                else
                {
                    int turns16 = turnPack[(int)CombatTurnData.CP_ALIVE_TURN];
                    int dmg16 = turnPack[(int)CombatTurnData.CP_DEFENDER_DMG];
                    builder16.AppendFormat(cpInfo.Effect, colorHeroEnemy, HeroInfo.mapInfo[defenderHero16].Name, turns16, dmg16);
                }
                return builder16.ToString();
            case (int)ChienPhap.TruThan:
                int defenderHero20 = turnPack[(int)CombatTurnData.DEFENDER_HERO_ID];
                int dmg20 = turnPack[(int)CombatTurnData.CP_DEFENDER_DMG];
                int remain20 = turnPack[(int)CombatTurnData.DEFENDER_REMAIN_HP];
                int soldier20 = turnPack[(int)CombatTurnData.SECONDARY_SOLDIER_ID];
                StringBuilder builder20 = new StringBuilder();
                builder20.AppendFormat(cpInfo.Effect,
                    colorHeroEnemy,
                    HeroInfo.mapInfo[defenderHero20].Name,
                    dmg20,
                    remain20, 
                    soldier20);
                return builder20.ToString();
            case (int)ChienPhap.SatHai:
                int defenderHero23 = turnPack[(int)CombatTurnData.DEFENDER_HERO_ID];
                int dmg23 = turnPack[(int)CombatTurnData.CP_DEFENDER_DMG];
                int damage23 = turnPack[(int)CombatTurnData.DAMAGE];
                StringBuilder builder23 = new StringBuilder();
                builder23.AppendFormat(cpInfo.Effect, colorHeroEnemy, HeroInfo.mapInfo[defenderHero23].Name, dmg23, damage23);
                return builder23.ToString();
            case (int)ChienPhap.BoTru:
                int defenderHero24 = turnPack[(int)CombatTurnData.DEFENDER_HERO_ID];
                int attackerHero24 = turnPack[(int)CombatTurnData.ATTACKER_HERO_ID];
                int added24 = turnPack[(int)CombatTurnData.ADD_SOLDIER_ID];
                int soldier24 = turnPack[(int)CombatTurnData.ATTACKER_SOLDIER_ID];
                StringBuilder builder24 = new StringBuilder();
                // BoTru is the one case that names both sides: enemy colour and defender, then
                // acting colour and attacker, then the added count and the attacker's soldier
                // type.
                builder24.AppendFormat(cpInfo.Effect,
                    colorHeroEnemy,
                    HeroInfo.mapInfo[defenderHero24].Name,
                    colorHero,
                    HeroInfo.mapInfo[attackerHero24].Name,
                    added24.FormatNumber(),
                    SoldierInfo.mapInfo[soldier24].Name);
                return builder24.ToString();
            default:
                return cpInfo.Effect;
        }
    }

    /// <summary>
    /// Lazily filled caches of the comma-separated phrase lists behind String1-String8, one per
    /// text id; null means not loaded yet.
    /// </summary>
    private static string[] patterns1;
    private static string[] patterns2;
    private static string[] patterns3;
    private static string[] patterns4;
    private static string[] patterns5;
    private static string[] patterns6;
    private static string[] patterns7;
    private static string[] patterns8;

    /// <summary>
    /// Drops every cached phrase list, so each String method reloads its client text on its next
    /// call.
    /// </summary>
    public static void CleanStringPatterns()
    {
        patterns1 = null; 
        patterns2 = null;
        patterns3 = null;
        patterns4 = null;
        patterns5 = null;
        patterns6 = null;
        patterns7 = null;
        patterns8 = null;
    }

    /// <summary>
    /// Splits the client text on commas the first time and keeps the array through the ref
    /// parameter, then returns one entry at random. The int overload of Random.Range excludes its
    /// upper bound, so the index stays in 0..Length-1. Spaces around commas stay part of each
    /// phrase.
    /// </summary>
    private static string StringPattern(ref string[] pattern, int textId)
    {
        if (pattern == null)
        {
            pattern = TextData.getClientText(textId).Split(new char[] { ',' }); 
        }
        return pattern[UnityEngine.Random.Range(0, pattern.Length)];
    }

    /// <summary>
    /// Each StringN pairs one cache field with one COMBAT_TURN_PATTERN text id; String1 opens
    /// attack, dodge and miss lines, 2 and 3 fill attack lines, 4 ends miss lines, and 5-8 fill
    /// defend lines.
    /// </summary>
    public static string String1()
    {
        return StringPattern(ref patterns1, (int)TEXT.COMBAT_TURN_PATTERN_1);
    }

    public static string String2()
    {
        return StringPattern(ref patterns2, (int)TEXT.COMBAT_TURN_PATTERN_2);
    }

    public static string String3()
    {
        return StringPattern(ref patterns3, (int)TEXT.COMBAT_TURN_PATTERN_3);
    }

    public static string String4()
    {
        return StringPattern(ref patterns4, (int)TEXT.COMBAT_TURN_PATTERN_4);
    }

    public static string String5()
    {
        return StringPattern(ref patterns5, (int)TEXT.COMBAT_TURN_PATTERN_5);
    }

    public static string String6()
    {
        return StringPattern(ref patterns6, (int)TEXT.COMBAT_TURN_PATTERN_6);
    }

    public static string String7()
    {
        return StringPattern(ref patterns7, (int)TEXT.COMBAT_TURN_PATTERN_7);
    }

    public static string String8()
    {
        return StringPattern(ref patterns8, (int)TEXT.COMBAT_TURN_PATTERN_8);
    }

    /// <summary>
    /// Maps soldier types 2-6 to building types 10-14, which is type + 8 here; any other type gives
    /// 0. The same five type keys drive EquipCount, EquipInc and EquipBuildingByType.
    /// </summary>
    public static int BuildingTypeFromSoldierType(int type)
    {
        int integer = 0;
        switch (type)
        {
            case 2:
                integer = 10;
                break;
            case 3:
                integer = 11;
                break;
            case 5:
                integer = 13;
                break;
            case 4:
                integer = 12;
                break;
            case 6:
                integer = 14;
                break;
        }
        return integer;
    }

    /// <summary>
    /// Finds the research cell whose Child list holds researchId by scanning every cell of that
    /// research's type. The break leaves only the inner loop, so the outer loop keeps going and the
    /// last matching cell wins; no match returns 0.
    /// </summary>
    public static int ResearchPosIdFromResearchId(int researchId)
    {
        int posId = 0;
        ResearchInfo researchInfo = ResearchInfo.mapInfo[researchId];
        ResearchTypeInfo typeInfo = ResearchTypeInfo.mapInfo[researchInfo.Type];
        foreach (int cell in typeInfo.Cells)
        {
            ResearchPosInfo posInfo = ResearchPosInfo.mapInfo[cell];
            foreach (int next in posInfo.Child)
            {
                if (next == researchId)
                {
                    posId = cell;
                    break;
                }
            }
        }
        return posId;
    }

    /// <summary>
    /// Walks levels 14 down to 1 and returns the first whose Point requirement is within point,
    /// which is the highest level reached. Example: if level 5 needs 500 and level 6 needs 700, 600
    /// points give 5. Reads SpyCenterLevel records 1-14; a value below level 1's requirement still
    /// returns 1.
    /// </summary>
    public static int SpyPointLevel(int point)
    {
        for (int i = 14; i > 0; i--)
        {
            SpyCenterLevel scl = SpyCenterLevel.mapInfo[i];
            if (scl.Point <= point)
            {
                return i;
            }
        }
        return 1;
    }

    /// <summary>
    /// Cash to finish an upgrade outright: 9 per 10000 food, 9 per 10000 gold, 5 per 100 of the
    /// third resource and 1 per 300 seconds, summed as floats and rounded up once. Example: 20000
    /// food, 10000 gold, 50 and 600 seconds give 18 + 9 + 2.5 + 2 = 31.5, so 32. A zero cost still
    /// charges 1.
    /// </summary>
    public static int CashToUpgradeBuilding(int costFood, int costGold, int hoacuong, int buildTime)
    {
        int cash = Mathf.CeilToInt(costFood / 10000f * 9 + costGold / 10000f * 9 + hoacuong / 100f * 5 + buildTime / 300f);
        return Mathf.Max(cash, 1);
    }

    /// <summary>
    /// One cash per started 300 seconds, at least 1: 0 or 300 seconds cost 1 and 301 seconds cost
    /// 2. CashSkipMobinh and CashToSkipDelayQuest use the same rate.
    /// </summary>
    public static int CashToSkipUpgradeBuilding(int seconds)
    {
        int cash = Mathf.CeilToInt(seconds/300f);
        return Mathf.Max(cash, 1);
    }

    public static int CashSkipMobinh(int seconds)
    {
        int cash = Mathf.CeilToInt(seconds / 300f);
        return Mathf.Max(cash, 1);
    }

    public static int CashToSkipDelayQuest(int seconds)
    {
        int cash = Mathf.CeilToInt(seconds / 300f);
        return Mathf.Max(cash, 1);
    }

    /// <summary>
    /// Turns needed, counting each turn as a tenth of the maximum: 35 of 100 is 3.5 tenths, rounded
    /// up to 4. A zero maximum returns 0 instead of dividing.
    /// </summary>
    public static int TurnToExploreLand(long realModifyValue, long maxModifyValue)
    {
        if (maxModifyValue == 0) return 0;
        return Mathf.CeilToInt(realModifyValue * 10f / maxModifyValue);
    }

    /// <summary>
    /// Same tenth-per-turn rule for recruiting: 250 of 1000 soldiers takes ceil(2.5) = 3 turns.
    /// </summary>
    public static int TurnToRecruitSoldiers(long realSoliders, long maxSoldiers)
    {
        return Mathf.CeilToInt(realSoliders * 10f / maxSoldiers);
    }

    /// <summary>
    /// Reverse direction, rounded down: 4 turns with a maximum of 1000 recruit 400, and 3 turns
    /// with 55 recruit floor(16.5) = 16. FloorToInt returns an int that is widened back to long.
    /// </summary>
    public static long NumRecruitSoldiersFromTurns(int turn, long maxSoldiers)
    {
        return Mathf.FloorToInt(maxSoldiers * turn / 10f);
    }

    /// <summary>
    /// Morale pair with the same tenths rule: 45 of 60 needs ceil(7.5) = 8 turns, and 8 turns with
    /// a maximum of 60 give 48.
    /// </summary>
    public static int TurnToIncreaseMorale(int realMorale, int maxMorale)
    {
        return Mathf.CeilToInt(realMorale * 10f / maxMorale);
    }

    public static int NumMoraleIncreasedFromTurn(int turn, int maxMorale)
    {
        return Mathf.FloorToInt(maxMorale * turn / 10f);
    }

    /// <summary>
    /// Popularity needs one turn per point, so the amount passes through unchanged.
    /// </summary>
    public static int TurnToIncreasePopularity(int incPopularity)
    {
        return incPopularity;
    }

    /// <summary>
    /// Food to recruit: per-soldier food grows by 30 percent for each soldier level above 1, times
    /// the count, less the percent from research effect 26, floored. Example: food 2 at level 3 is
    /// 2 * 1.6 = 3.2 each; 100 soldiers cost 320, and a 10 percent research effect brings that to
    /// 288.
    /// </summary>
    public static long FoodCostRecruitSoldiers(long soldiers, SoldierInfo soldierInfo, ClientModel client)
    {
         int sLevel = client.BattleData.SoldierLevel[soldierInfo.id];
         float effectResearch = client.GetReserchEffect(26) / 100f;
         float food = soldierInfo.Food * (1 + 0.3f * (sLevel-1)) * soldiers * (1 - effectResearch);
         return (long)Mathf.Floor(food); 
    }

    /// <summary>
    /// Inverse of FoodCostRecruitSoldiers: divides the food by the same per-soldier cost and
    /// floors, so a partial soldier is dropped.
    /// </summary>
    public static long NumRecruitSoldiersFromFood(long food, SoldierInfo soldierInfo, ClientModel client)
    {
        int sLevel = client.BattleData.SoldierLevel[soldierInfo.id];
        float effectResearch = client.GetReserchEffect(26) / 100f;
        return Mathf.FloorToInt(food / (soldierInfo.Food * (1 + 0.3f * (sLevel - 1)) * (1 - effectResearch)));
    }

    /// <summary>
    /// Food to raise popularity is a fifth of the castle's current real population, rounded up: 12
    /// people cost 3.
    /// </summary>
    public static long FoodCostIncreasePoppularity(CastleModel castle, ClientModel client)
    {
        long pop = castle.RealPop(ClientModel.ServerNow, client);
        return Mathf.CeilToInt(pop / 5f);
    }

    /// <summary>
    /// Job time shrinks by research effect 19 as a percent and rounds up: 100 seconds at 15 percent
    /// become 85, and 101 seconds become ceil(85.85) = 86.
    /// </summary>
    public static int HeroWorkingTime(int seconds, ClientModel client)
    {
        float effectResearch = client.GetReserchEffect(19) / 100f;
        return Mathf.CeilToInt(seconds * (1 - effectResearch));
    }

    /// <summary>
    /// Job exp grows by research effect 18 as a percent and rounds down: 100 exp at 15 percent
    /// gives 115.
    /// </summary>
    public static int HeroJobExp(int exp, ClientModel client)
    {
        float effectResearch = client.GetReserchEffect(18) / 100f;
        return Mathf.FloorToInt(exp * (1 + effectResearch));
    }

    /// <summary>
    /// A missing hero explores 0; otherwise intelligence is raised by a research effect percentage
    /// and truncated, so 80 at 25 percent gives 100.
    /// </summary>
    public static int MaxExploreLandOfHero(HeroModel hero, ClientModel client)
    {
        if (hero == null)
        {
            return 0;
        }

        int intelligence = hero.Intelligence;
        return (int)(intelligence * (1 + client.GetReserchEffect(VIP_LEVEL_MAX) / 100f));
    }

    /// <summary>
    /// Recruit ceiling for a hero: each 5 strength is one percent of the barracks' base recruit
    /// count, and the result is scaled by castle popularity as a percent. Example: strength 250
    /// gives 50 percent of 1000 = 500, and popularity 80 leaves 400. A missing hero gives 0.
    /// </summary>
    public static int MaxRecruitSoldiersOfHero(HeroModel hero, CastleModel castle)
    {
        if (hero == null)
        {
            return 0;
        }
        long maxMobinh = MoBinhBase(castle.Buildings[6].Level);
        // Both floors matter: strength 249 counts as 49 percent, not 49.8.
        int heroMax = Mathf.FloorToInt(Mathf.FloorToInt(hero.Strength / 5f) / 100f * maxMobinh);
        return (int)(heroMax * castle.Popularity / 100f);
    }

    /// <summary>
    /// Same strength and popularity rule as MaxRecruitSoldiersOfHero, applied to the barracks'
    /// morale base from LuyenBinhBase.
    /// </summary>
    public static int MaxIncreaseMoraleOfHero(HeroModel hero, CastleModel castle)
    {
        if (hero == null)
        {
            return 0;
        }
        long maxMobinh = LuyenBinhBase(castle.Buildings[6].Level);
        int heroMax = Mathf.FloorToInt(Mathf.FloorToInt(hero.Strength / 5f) / 100f * maxMobinh);
        return (int)(heroMax * castle.Popularity / 100f);
    }

    /// <summary>
    /// Food-cost effect of a hero as a fraction: one point per 6 intelligence, capped at 50.
    /// Intelligence 120 gives 0.2, and 400 gives 66, capped to 0.5. A missing hero gives 0.
    /// </summary>
    public static float PopularityEffectCostFoodOfHero(HeroModel hero)
    {
        if (hero == null)
        {
            return 0;
        }
        int lever = hero.Intelligence / 6;
        return Mathf.Min(lever, 50) / 100f;
    }

    /// <summary>
    /// Skill bonus to add onto baseEffect: 5 percent of it per skill level, floored. Level 3 on a
    /// base of 40 adds floor(6.0) = 6.
    /// </summary>
    public static int HeroSkillBonusEffect(int baseEffect, int level)
    {
        return Mathf.FloorToInt(5 * level * baseEffect / 100f);
    }

    /// <summary>
    /// Scales an effect by proficiency from half at 0 to full at 100: a maximum of 20 at
    /// proficiency 50 gives floor(20 * 0.75) = 15.
    /// </summary>
    public static int RealFuncEffect(int maxEffect, int proficiency)
    {
        return Mathf.FloorToInt(maxEffect * (0.5f + 0.5f * proficiency / 100f));
    }

    /// <summary>
    /// Float version that keeps one decimal by scaling by 10, flooring and dividing back: 7.3 at
    /// proficiency 30 gives floor(47.45) = 47, so 4.7.
    /// </summary>
    public static float RealFuncEffect2(float maxEffect, int proficiency)
    {
        return Mathf.FloorToInt(maxEffect * 10 * (0.5f + 0.5f * proficiency / 100f)) / 10f;
    }

    /// <summary>
    /// How many units of an equipment type fit in a warehouse capacity; types 2-6 go to the
    /// per-type divisors below and any other type gives 0. Example: 100000 holds 2000 of type 2 or
    /// 3, 1000 of type 5, 500 of type 4 and 200 of type 6.
    /// </summary>
    public static long EquipCount(int type, long capacity)
    {
        switch (type)
        {
            case 2:
                return WarehouseCapacityShield(capacity);
            case 3:
                return WarehouseCapacityBow(capacity);
            case 5:
                return WarehouseCapacityHorse(capacity);
            case 4:
                return WarehouseCapacityElephant(capacity);
            case 6:
                return WarehouseCapacityShip(capacity);
        }
        return 0;
    }

    /// <summary>
    /// Hourly output for the same type keys, through the two-argument producers, which apply full
    /// worker effect.
    /// </summary>
    public static long EquipInc(int type, CastleModel castle, ClientModel client)
    {
        switch (type)
        {
            case 2:
                return ShieldPerHour(castle, client);
            case 3:
                return BowPerHour(castle, client);
            case 5:
                return HorsePerHour(castle, client);
            case 4:
                return ElephantPerHour(castle, client);
            case 6:
                return ShipPerHour(castle, client);
        }
        return 0;
    }

    /// <summary>
    /// Building that makes each equipment type, with the same 2-6 keys and 0 for anything else.
    /// </summary>
    public static int EquipBuildingByType(int type)
    {
        switch (type)
        {
            case 2:
                return (int)CONSTRUCT.SWORD_FORGE;
            case 3:
                return (int)CONSTRUCT.ARROW_FORGE;
            case 5:
                return (int)CONSTRUCT.HORSE_DOCK;
            case 4:
                return (int)CONSTRUCT.ELEPHANT_DOCK;
            case 6:
                return (int)CONSTRUCT.SHIP_DOCK;
        }
        return 0;
    }

    /// <summary>
    /// Base output from land: one per 8 land, truncated, plus 30, so 100 land gives 42 and 0 land
    /// still gives 30. GoldBase uses the same rate; PopBase and PeasantBase below divide by 300 and
    /// 100.
    /// </summary>
    public static long FoodBase(long farm)
    {
        return (long)(farm / 8f) + 30;
    }

    public static long GoldBase(long workshop)
    {
        return (long)(workshop / 8f) + 30;
    }

    /// <summary>
    /// Example: 1000 president land gives 3 + 30 = 33.
    /// </summary>
    public static long PopBase(long house)
    {
        return (long)(house / 300f) + 30;
    }

    /// <summary>
    /// Example: 1000 training land gives 10 + 30 = 40.
    /// </summary>
    public static long PeasantBase(long training)
    {
        return (long)(training / 100f) + 30;
    }

    /// <summary>
    /// Barracks table lookups by level: the recruit base here and the morale base below, used by
    /// the hero ceilings and the castle producers.
    /// </summary>
    public static int MoBinhBase(int level)
    {
        return BarracksInfo.mapInfo[level].SoLinhChieuMo;
    }

    public static int LuyenBinhBase(int level)
    {
        return BarracksInfo.mapInfo[level].NhietHuyetLuyenBinh;
    }

    /// <summary>
    /// Worker fill of a building as a 0-100 percent: real workers over required workers, capped at
    /// 100. The MANUVER_CENTER is treated as full without any lookup. Types with no worker formula
    /// in BuildingWorkers report 0 required and so return 0. Example: 150 of 200 required gives 75;
    /// 300 of 200 gives 100.
    /// </summary>
    public static int BuildingWorkerEffectPercent(CastleModel castle, int type)
    {
        if (((CONSTRUCT)type) == CONSTRUCT.MANUVER_CENTER)
        {
            return 100;
        }
        BuildingModel buildingModel = castle.Buildings[type];
        long workers = BuildingWorkers(castle, type);
        // Zero required workers returns before the division below.
        if (workers == 0)
        {
            return 0;
        }
        int percent = Mathf.Min(100, (int)(buildingModel.RealWorkers * 100f / workers));
        return percent;
    }

    /// <summary>
    /// Total build-time reduction percent: the HQ level's table value plus the VIP and kingdom
    /// bonuses; CostTimeUpgradeBuilding takes it as a percent off.
    /// </summary>
    public static int HQEffectBuildTime(CastleModel castleData, ClientModel client)
    {
        HQBuildingInfo hqInfo = HQBuildingInfo.mapInfo[castleData.Buildings[(int)CONSTRUCT.HEADQUARTER].Level];
        return hqInfo.ReduceBuildTime + HQBuildTimeVIPBonus(client) + HQBuildTimeOtherBonus(castleData, client);
    }

    /// <summary>
    /// Two-argument producers: these four pass their building's worker fill as a fraction, while
    /// the ones after PeasantPerHour pass 1, meaning no worker penalty.
    /// </summary>
    public static long FoodPerHour(CastleModel castle, ClientModel client)
    {
        float effectWorker = BuildingWorkerEffectPercent(castle, (int)CONSTRUCT.FARM) / 100f;
        return FoodPerHour(castle, client, effectWorker);
    }

    public static long GoldPerHour(CastleModel castle, ClientModel client)
    {
        float effectWorker = BuildingWorkerEffectPercent(castle, (int)CONSTRUCT.PLANTATION) / 100f;
        return GoldPerHour(castle, client, effectWorker);
    }

    /// <summary>
    /// Since BuildingWorkerEffectPercent returns 100 for MANUVER_CENTER, population output gets a
    /// full 1.0 here.
    /// </summary>
    public static long PopPerHour(CastleModel castle, ClientModel client)
    {
        float effectWorker = BuildingWorkerEffectPercent(castle, (int)CONSTRUCT.MANUVER_CENTER) / 100f;
        return PopPerHour(castle, client, effectWorker);
    }

    public static long PeasantPerHour(CastleModel castle, ClientModel client)
    {
        float effectWorker = BuildingWorkerEffectPercent(castle, (int)CONSTRUCT.EXPLORATION_TEAM) / 100f;
        return PeasantPerHour(castle, client, effectWorker);
    }

    public static long MoBinhSoliders(CastleModel castle, ClientModel client)
    {
        float effectWorker = 1;
        return MoBinhSoliders(castle, client, effectWorker);
    }

    public static int LuyenBinhNhietHuyet(CastleModel castle, ClientModel client)
    {
        float effectWorker = 1;
        return LuyenBinhNhietHuyet(castle, client, effectWorker);
    }

    public static long WarehouseCapacityCastle(CastleModel castle, ClientModel client)
    {
        float effectWorker = 1;
        return WarehouseCapacityCastle(castle, client, effectWorker);
    }

    public static long WarehouseSafeCastle(CastleModel castle, ClientModel client)
    {
        float effectWorker = 1;
        return WarehouseSafeCastle(castle, client, effectWorker);
    }

    public static float ResearchTimeEffect(CastleModel castle, ClientModel client)
    {
        float effectWorker = 1;
        return ResearchTimeEffect(castle, client, effectWorker);
    }

    public static int SpyPoints(CastleModel castle, ClientModel client)
    {
        float effectWorker = 1;
        return SpyPoints(castle, client, effectWorker);
    }

    public static long ShieldPerHour(CastleModel castle, ClientModel client)
    {
        float effectWorker = 1;
        return ShieldPerHour(castle, client, effectWorker);
    }

    public static long BowPerHour(CastleModel castle, ClientModel client)
    {
        float effectWorker = 1;
        return BowPerHour(castle, client, effectWorker);
    }

    public static long HorsePerHour(CastleModel castle, ClientModel client)
    {
        float effectWorker = 1;
        return HorsePerHour(castle, client, effectWorker);
    }

    public static long ElephantPerHour(CastleModel castle, ClientModel client)
    {
        float effectWorker = 1;
        return ElephantPerHour(castle, client, effectWorker);
    }

    public static long ShipPerHour(CastleModel castle, ClientModel client)
    {
        float effectWorker = 1;
        return ShipPerHour(castle, client, effectWorker);
    }

    /// <summary>
    /// Food per hour: the land base plus six percentage bonuses, each applied to the base and
    /// truncated on its own, then scaled by popularity and worker fill. Example: base 42 with 10,
    /// 25 and 50 percent bonuses adds 4 + 10 + 21 for 77; at popularity 80 and worker fill 0.75,
    /// 0.8 * 0.75 * 77 = 46.2 gives 46.
    /// </summary>
    public static long FoodPerHour(CastleModel castle, ClientModel client, float effectWorker)
    {
        long foodBase = FoodBase(castle.LandFarm);

        // Truncating each term separately can total less than base * (1 + sum of percents): base
        // 42 with two 5 percent bonuses adds 2 + 2 = 4 rather than 4.2.
        long sum = foodBase +
            (long)(foodBase * ResourceTongTranBonus(castle, client) / 100f) +
            (long)(foodBase * FoodDienSoBonus(castle, client) / 100f) +
            (long)(foodBase * FoodFarmBonus(castle) / 100f) +
            (long)(foodBase * FoodResearchBonus(client) / 100f) +
            (long)(foodBase * FoodVIPBonus(client) / 100f) +
            (long)(foodBase * FoodOtherBonus(castle, client) / 100f);

        // Popularity acts as a percent multiplier; at 0 the castle produces nothing.
        float effectPop = castle.Popularity / 100f;

        return (long)(effectPop * effectWorker * sum);
    }

    /// <summary>
    /// Mirrors FoodPerHour with the workshop land base, the PLANTATION staff hero and the gold
    /// research, VIP and other bonuses.
    /// </summary>
    public static long GoldPerHour(CastleModel castle, ClientModel client, float effectWorker)
    {
        long goldBase = GoldBase(castle.LandWorkshop);

        long sum = goldBase +
            (long)(goldBase * ResourceTongTranBonus(castle, client) / 100f) +
            (long)(goldBase * GoldBaoPhoBonus(castle, client) / 100f) +
            (long)(goldBase * GoldWorkshopBonus(castle) / 100f) +
            (long)(goldBase * GoldResearchBonus(client) / 100f) +
            (long)(goldBase * GoldVIPBonus(client) / 100f) +
            (long)(goldBase * GoldOtherBonus(castle, client) / 100f);

        float effectPop = castle.Popularity / 100f;

        return (long)(effectPop * effectWorker * sum);
    }

    /// <summary>
    /// Population per hour, built the same way from the president land base; PopPerHour passes an
    /// effect of 1.
    /// </summary>
    public static long PopPerHour(CastleModel castle, ClientModel client, float effect)
    {
        long popBase = PopBase(castle.LandPresident);

        long sum = popBase +
            (long)(popBase * ResourceTongTranBonus(castle, client) / 100f) +
            (long)(popBase * PopChuSuBonus(castle, client) / 100f) +
            (long)(popBase * PopHouseBonus(castle) / 100f) +
            (long)(popBase * PopResearchBonus(client) / 100f) +
            (long)(popBase * PopVIPBonus(client) / 100f) +
            (long)(popBase * PopOtherBonus(castle, client) / 100f);

        float effectPop = castle.Popularity / 100f;

        return (long)(effectPop * effect * sum);
    }

    /// <summary>
    /// Peasants per hour from training-group land, with the EXPLORATION_TEAM staff hero and the
    /// peasant bonuses.
    /// </summary>
    public static long PeasantPerHour(CastleModel castle, ClientModel client, float effect)
    {
        long peasantBase = PeasantBase(castle.LandTrainingGroup);

        long sum = peasantBase +
            (long)(peasantBase * ResourceTongTranBonus(castle, client) / 100f) +
            (long)(peasantBase * PeasantPhuUyBonus(castle, client) / 100f) +
            (long)(peasantBase * PeasantTrainingGroupBonus(castle) / 100f) +
            (long)(peasantBase * PeasantResearchBonus(client) / 100f) +
            (long)(peasantBase * PeasantVIPBonus(client) / 100f) +
            (long)(peasantBase * PeasantOtherBonus(castle, client) / 100f);

        float effectPop = castle.Popularity / 100f;

        return (long)(effectPop * effect * sum);
    }

    /// <summary>
    /// Recruits per hour from the barracks level's base with only three bonuses;
    /// MoBinhResearchBonus returns 0, so that term adds nothing.
    /// </summary>
    public static long MoBinhSoliders(CastleModel castle, ClientModel client, float effect)
    {
        long maxSoliderBase = MoBinhBase(castle.Buildings[(int)CONSTRUCT.BARRACKS].Level);

        long sum = maxSoliderBase +
            (long)(maxSoliderBase * ResourceTongTranBonus(castle, client) / 100f) +
            (long)(maxSoliderBase * MoBinhDoUyBonus(castle, client) / 100f) +
            (long)(maxSoliderBase * MoBinhResearchBonus(client) / 100f);

        float effectPop = castle.Popularity / 100f;

        return (long)(effectPop * effect * sum);
    }

    /// <summary>
    /// Int version for morale; LuyenBinhResearchBonus returns 0, so only the headquarters and
    /// barracks staff bonuses add to the base.
    /// </summary>
    public static int LuyenBinhNhietHuyet(CastleModel castle, ClientModel client, float effect)
    {
        int luyenBinhBase = LuyenBinhBase(castle.Buildings[(int)CONSTRUCT.BARRACKS].Level);

        int sum = luyenBinhBase +
            (int)(luyenBinhBase * ResourceTongTranBonus(castle, client) / 100f) +
            (int)(luyenBinhBase * LuyenBinhDoUyBonus(castle, client) / 100f) +
            (int)(luyenBinhBase * LuyenBinhResearchBonus(client) / 100f);

        float effectPop = castle.Popularity / 100f;

        return (int)(effectPop * effect * sum);
    }

    /// <summary>
    /// Storage capacity from the warehouse level, raised by the headquarters and warehouse staff
    /// bonuses and storehouse research.
    /// </summary>
    public static long WarehouseCapacityCastle(CastleModel castle, ClientModel client, float effect)
    {
        long capacityCastle = CapacityWarehouseBonus(castle);

        long sum = capacityCastle +
            (long)(capacityCastle * ResourceTongTranBonus(castle, client) / 100f) +
            (long)(capacityCastle * CapacityGiamBaBonus(castle, client) / 100f) +
            (long)(capacityCastle * CapacityResearchBonus(client) / 100f);

        // Capacity ignores popularity: the multiplier is fixed at 1, as in WarehouseSafeCastle.
        float effectPop = 1;

        return (long)(effectPop * effect * sum);
    }

    public static long WarehouseSafeCastle(CastleModel castle, ClientModel client, float effect)
    {
        long safeCastle = SafeWarehouseBonus(castle);

        long sum = safeCastle +
            (long)(safeCastle * ResourceTongTranBonus(castle, client) / 100f) +
            (long)(safeCastle * SafeGiamBaBonus(castle, client) / 100f) +
            (long)(safeCastle * SafeResearchBonus(client) / 100f);

        float effectPop = 1;

        return (long)(effectPop * effect * sum);
    }

    /// <summary>
    /// Research time reduction as a float percent rather than an amount: the library level, library
    /// staff, research, VIP and kingdom percents summed, then scaled by popularity.
    /// CostTimeResearch reads it as a percent off.
    /// </summary>
    public static float ResearchTimeEffect(CastleModel castle, ClientModel client, float effect)
    {
        float sum = TimeResearchBonus(castle) +
            ResearchTimeDaiHocSiBonus(castle, client) +
            ResearchTimeReseachBonus(client) +
            ResearchTimeVIPBonus(client) +
            ResearchTimeOtherBonus(castle, client);

        float effectPop = castle.Popularity / 100f;

        return effectPop * effect * sum;
    }

    /// <summary>
    /// Spy points from the spy centre level plus staff and research percents; unlike the other
    /// producers it has no headquarters bonus.
    /// </summary>
    public static int SpyPoints(CastleModel castle, ClientModel client, float effect)
    {
        long spyPointCastle = SpyCenterPointBonus(castle);

        long sum = spyPointCastle +
            (long)(spyPointCastle * SpyPointKhuMatSuBonus(castle, client) / 100f) +
            (long)(spyPointCastle * SpyPointResearchBonus(client) / 100f);

        float effectPop = castle.Popularity / 100f;

        return (int)(effectPop * effect * sum);
    }

    /// <summary>
    /// Each equipment producer returns 0 when the castle has no entry for its building, which also
    /// keeps the Buildings lookups inside its bonus helpers from running.
    /// </summary>
    public static long ShieldPerHour(CastleModel castle, ClientModel client, float effect)
    {
        if (!castle.Buildings.Dictionary.ContainsKey((int)CONSTRUCT.SWORD_FORGE)) return 0;
        long shieldBonus = ShieldBlackSmithBonus(castle);

        long sum = shieldBonus +
            (long)(shieldBonus * ResourceTongTranBonus(castle, client) / 100f) +
            (long)(shieldBonus * ShieldCheSuBonus(castle, client) / 100f) +
            (long)(shieldBonus * ShieldResearchBonus(client) / 100f) +
            (long)(shieldBonus * ShieldOtherBonus(castle, client) / 100f);

        float effectPop = castle.Popularity / 100f;

        return (long)(effectPop * effect * sum);
    }

    public static long BowPerHour(CastleModel castle, ClientModel client, float effect)
    {
        if (!castle.Buildings.Dictionary.ContainsKey((int)CONSTRUCT.ARROW_FORGE)) return 0;
        long bowBonus = BowFactoryBonus(castle);

        long sum = bowBonus +
            (long)(bowBonus * ResourceTongTranBonus(castle, client) / 100f) +
            (long)(bowBonus * BowCheSuBonus(castle, client) / 100f) +
            (long)(bowBonus * BowResearchBonus(client) / 100f) +
            (long)(bowBonus * BowOtherBonus(castle, client) / 100f);

        float effectPop = castle.Popularity / 100f;

        return (long)(effectPop * effect * sum);
    }

    public static long HorsePerHour(CastleModel castle, ClientModel client, float effect)
    {
        if (!castle.Buildings.Dictionary.ContainsKey((int)CONSTRUCT.HORSE_DOCK)) return 0;
        long horseBonus = HorseFactoryBonus(castle);

        long sum = horseBonus +
            (long)(horseBonus * ResourceTongTranBonus(castle, client) / 100f) +
            (long)(horseBonus * HorseCheSuBonus(castle, client) / 100f) +
            (long)(horseBonus * HorseResearchBonus(client) / 100f) +
            (long)(horseBonus * HorseOtherBonus(castle, client) / 100f);

        float effectPop = castle.Popularity / 100f;

        return (long)(effectPop * effect * sum);
    }

    public static long ElephantPerHour(CastleModel castle, ClientModel client, float effect)
    {
        if (!castle.Buildings.Dictionary.ContainsKey((int)CONSTRUCT.ELEPHANT_DOCK)) return 0;
        long elephantBonus = ElephantFactoryBonus(castle);

        long sum = elephantBonus +
            (long)(elephantBonus * ResourceTongTranBonus(castle, client) / 100f) +
            (long)(elephantBonus * ElephantCheSuBonus(castle, client) / 100f) +
            (long)(elephantBonus * ElephantResearchBonus(client) / 100f) +
            (long)(elephantBonus * ElephantOtherBonus(castle, client) / 100f);

        float effectPop = castle.Popularity / 100f;

        return (long)(effectPop * effect * sum);
    }

    public static long ShipPerHour(CastleModel castle, ClientModel client, float effect)
    {
        if (!castle.Buildings.Dictionary.ContainsKey((int)CONSTRUCT.SHIP_DOCK)) return 0;
        long shipBonus = ShipFactoryBonus(castle);

        long sum = shipBonus +
            (long)(shipBonus * ResourceTongTranBonus(castle, client) / 100f) +
            (long)(shipBonus * ShipCheSuBonus(castle, client) / 100f) +
            (long)(shipBonus * ShipResearchBonus(client) / 100f) +
            (long)(shipBonus * ShipOtherBonus(castle, client) / 100f);

        float effectPop = castle.Popularity / 100f;

        return (long)(effectPop * effect * sum);
    }

    /// <summary>
    /// Peasant capacity summed over every occupied castle; with none it returns 0.
    /// </summary>
    public static long TrainingGroupPeasants(ClientModel client)
    {
        long num = 0L;
        foreach (CastleModel castle in client.UserCastles.OccupiedCastles.Dictionary.Values)
        {
            num += DataHelper.TrainingGroupPeasants(castle);
        }
        return num;
    }

    /// <summary>
    /// Reads the castle's EXPLORATION_TEAM level and looks up that level's MaxSoldier.
    /// </summary>
    public static long TrainingGroupPeasants(CastleModel castle)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.EXPLORATION_TEAM];
        return DataHelper.TrainingGroupPeasants(buildingModel.Level);
    }

    public static long TrainingGroupPeasants(int level)
    {
        TrainingGroupInfo groupInfo = TrainingGroupInfo.mapInfo[level];
        return groupInfo.MaxSoldier;
    }

    #region Castle Bonus
#region specified bonus
    /// <summary>
    /// Staff-hero bonuses: a building's Staff holds a hero id, with 0 meaning unstaffed. The hero
    /// is fetched from the client and its own proficiency scales the matching formula in the hero
    /// region; an unstaffed building, or an id the client cannot resolve, gives 0. Every method in
    /// this region follows this shape with its own building and formula.
    /// </summary>
    public static int ResourceTongTranBonus(CastleModel castle, ClientModel client)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.HEADQUARTER];
        if (buildingModel.Staff > 0)
        {
            HeroModel heroModel = client.GetHero(buildingModel.Staff);
            if (heroModel != null)
            {
                return ResourceTongTranBonus(heroModel, heroModel.Func.Proficiency);
            }
        }
        return 0;
    }

    public static int FoodDienSoBonus(CastleModel castle, ClientModel client)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.FARM];
        if (buildingModel.Staff > 0)
        {
            HeroModel heroModel = client.GetHero(buildingModel.Staff);
            if (heroModel != null)
            {
                return FoodDienSoBonus(heroModel, heroModel.Func.Proficiency);
            }
        }
        return 0;
    }

    public static int GoldBaoPhoBonus(CastleModel castle, ClientModel client)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.PLANTATION];
        if (buildingModel.Staff > 0)
        {
            HeroModel heroModel = client.GetHero(buildingModel.Staff);
            if (heroModel != null)
            {
                return GoldBaoPhoBonus(heroModel, heroModel.Func.Proficiency);
            }
        }
        return 0;
    }

    public static int PopChuSuBonus(CastleModel castle, ClientModel client)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.MANUVER_CENTER];
        if (buildingModel.Staff > 0)
        {
            HeroModel heroModel = client.GetHero(buildingModel.Staff);
            if (heroModel != null)
            {
                return PopChuSuBonus(heroModel, heroModel.Func.Proficiency);
            }
        }
        return 0;
    }

    public static int PeasantPhuUyBonus(CastleModel castle, ClientModel client)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.EXPLORATION_TEAM];
        if (buildingModel.Staff > 0)
        {
            HeroModel heroModel = client.GetHero(buildingModel.Staff);
            if (heroModel != null)
            {
                return PeasantPhuUyBonus(heroModel, heroModel.Func.Proficiency);
            }
        }
        return 0;
    }

    public static int MoBinhDoUyBonus(CastleModel castle, ClientModel client)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.BARRACKS];
        if (buildingModel.Staff > 0)
        {
            HeroModel heroModel = client.GetHero(buildingModel.Staff);
            if (heroModel != null)
            {
                return MoBinhDoUyBonus(heroModel, heroModel.Func.Proficiency);
            }
        }
        return 0;
    }

    /// <summary>
    /// Shares the BARRACKS staff hero with MoBinhDoUyBonus and the hero formulas are identical, so
    /// both bonuses are always equal.
    /// </summary>
    public static int LuyenBinhDoUyBonus(CastleModel castle, ClientModel client)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.BARRACKS];
        if (buildingModel.Staff > 0)
        {
            HeroModel heroModel = client.GetHero(buildingModel.Staff);
            if (heroModel != null)
            {
                return LuyenBinhDoUyBonus(heroModel, heroModel.Func.Proficiency);
            }
        }
        return 0;
    }

    /// <summary>
    /// The WAREHOUSE staff hero gives both the capacity and the safe bonus through two identical
    /// formulas.
    /// </summary>
    public static int CapacityGiamBaBonus(CastleModel castle, ClientModel client)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.WAREHOUSE];
        if (buildingModel.Staff > 0)
        {
            HeroModel heroModel = client.GetHero(buildingModel.Staff);
            if (heroModel != null)
            {
                return CapacityGiamBaBonus(heroModel, heroModel.Func.Proficiency);
            }
        }
        return 0;
    }

    public static int SafeGiamBaBonus(CastleModel castle, ClientModel client)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.WAREHOUSE];
        if (buildingModel.Staff > 0)
        {
            HeroModel heroModel = client.GetHero(buildingModel.Staff);
            if (heroModel != null)
            {
                return SafeGiamBaBonus(heroModel, heroModel.Func.Proficiency);
            }
        }
        return 0;
    }

    public static float ResearchTimeDaiHocSiBonus(CastleModel castle, ClientModel client)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.LIBRARY];
        if (buildingModel.Staff > 0)
        {
            HeroModel heroModel = client.GetHero(buildingModel.Staff);
            if (heroModel != null)
            {
                return ResearchTimeDaiHocSiBonus(heroModel, heroModel.Func.Proficiency);
            }
        }
        return 0;
    }

    public static int SpyPointKhuMatSuBonus(CastleModel castle, ClientModel client)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.SPY_CENTER];
        if (buildingModel.Staff > 0)
        {
            HeroModel heroModel = client.GetHero(buildingModel.Staff);
            if (heroModel != null)
            {
                return SpyPointKhuMatSuBonus(heroModel, heroModel.Func.Proficiency);
            }
        }
        return 0;
    }

    /// <summary>
    /// The five equipment buildings all use EquipmentCheSuBonus, so one hero gives the same percent
    /// in any of them.
    /// </summary>
    public static int ShieldCheSuBonus(CastleModel castle, ClientModel client)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.SWORD_FORGE];
        if (buildingModel.Staff > 0)
        {
            HeroModel heroModel = client.GetHero(buildingModel.Staff);
            if (heroModel != null)
            {
                return EquipmentCheSuBonus(heroModel, heroModel.Func.Proficiency);
            }
        }
        return 0;
    }

    public static int BowCheSuBonus(CastleModel castle, ClientModel client)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.ARROW_FORGE];
        if (buildingModel.Staff > 0)
        {
            HeroModel heroModel = client.GetHero(buildingModel.Staff);
            if (heroModel != null)
            {
                return EquipmentCheSuBonus(heroModel, heroModel.Func.Proficiency);
            }
        }
        return 0;
    }

    public static int HorseCheSuBonus(CastleModel castle, ClientModel client)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.HORSE_DOCK];
        if (buildingModel.Staff > 0)
        {
            HeroModel heroModel = client.GetHero(buildingModel.Staff);
            if (heroModel != null)
            {
                return EquipmentCheSuBonus(heroModel, heroModel.Func.Proficiency);
            }
        }
        return 0;
    }

    public static int ElephantCheSuBonus(CastleModel castle, ClientModel client)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.ELEPHANT_DOCK];
        if (buildingModel.Staff > 0)
        {
            HeroModel heroModel = client.GetHero(buildingModel.Staff);
            if (heroModel != null)
            {
                return EquipmentCheSuBonus(heroModel, heroModel.Func.Proficiency);
            }
        }
        return 0;
    }

    public static int ShipCheSuBonus(CastleModel castle, ClientModel client)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.SHIP_DOCK];
        if (buildingModel.Staff > 0)
        {
            HeroModel heroModel = client.GetHero(buildingModel.Staff);
            if (heroModel != null)
            {
                return EquipmentCheSuBonus(heroModel, heroModel.Func.Proficiency);
            }
        }
        return 0;
    }

#endregion

#region client research bonus
    /// <summary>
    /// Research percents per resource, read from the client by RESEARCH id.
    /// </summary>
    public static int FoodResearchBonus(ClientModel client)
    {
        return client.GetReserchEffect(RESEARCH.FARM);
    }

    public static int GoldResearchBonus(ClientModel client)
    {
        return client.GetReserchEffect(RESEARCH.WORKSHOP);
    }

    public static int PopResearchBonus(ClientModel client)
    {
        return client.GetReserchEffect(RESEARCH.PRESIDENT_PALACE);
    }

    public static int PeasantResearchBonus(ClientModel client)
    {
        return client.GetReserchEffect(RESEARCH.TRAINING_GROUP);
    }

    /// <summary>
    /// Recruit and morale research bonuses are fixed at 0.
    /// </summary>
    public static int MoBinhResearchBonus(ClientModel client)
    {
        return 0;
    }

    public static int LuyenBinhResearchBonus(ClientModel client)
    {
        return 0;
    }

    public static int CapacityResearchBonus(ClientModel client)
    {
        return client.GetReserchEffect(RESEARCH.STOREHOUSE);
    }

    public static int SafeResearchBonus(ClientModel client)
    {
        return client.GetReserchEffect(RESEARCH.DEPOT);
    }

    /// <summary>
    /// Returned as float so it can join ResearchTimeEffect's float sum.
    /// </summary>
    public static float ResearchTimeReseachBonus(ClientModel client)
    {
        return client.GetReserchEffect(RESEARCH.LIBRARY);
    }

    public static int SpyPointResearchBonus(ClientModel client)
    {
        return client.GetReserchEffect(RESEARCH.SPY_CENTER);
    }

    public static int ShieldResearchBonus(ClientModel client)
    {
        return client.GetReserchEffect(RESEARCH.SWORD_FORGE);
    }

    public static int BowResearchBonus(ClientModel client)
    {
        return client.GetReserchEffect(RESEARCH.ARROW_FORGE);
    }

    public static int HorseResearchBonus(ClientModel client)
    {
        return client.GetReserchEffect(RESEARCH.HORSE_DOCK);
    }

    public static int ElephantResearchBonus(ClientModel client)
    {
        return client.GetReserchEffect(RESEARCH.ELEPHANT_DOCK);
    }

    public static int ShipResearchBonus(ClientModel client)
    {
        return client.GetReserchEffect(RESEARCH.SHIP_DOCK);
    }
#endregion

#region client VIP bonus
    /// <summary>
    /// VIP percents by VIP id; the build-time one feeds HQEffectBuildTime.
    /// </summary>
    public static int HQBuildTimeVIPBonus(ClientModel client)
    {
        return client.GetVIPBonus((int)VIP.RESEARCH_BUILDING_TIME);
    }

    public static int FoodVIPBonus(ClientModel client)
    {
        return client.GetVIPBonus((int)VIP.RESOURCE_FARM);
    }

    public static int GoldVIPBonus(ClientModel client)
    {
        return client.GetVIPBonus((int)VIP.RESOURCE_PLANTATION);
    }

    public static int PopVIPBonus(ClientModel client)
    {
        return client.GetVIPBonus((int)VIP.RESOURCE_MANUVER_CENTER);
    }

    public static int PeasantVIPBonus(ClientModel client)
    {
        return client.GetVIPBonus((int)VIP.RESOURCE_EXPLORATION_TEAM);
    }

    public static float ResearchTimeVIPBonus(ClientModel client)
    {
        return client.GetVIPBonus((int)VIP.TIME_RESEARCH);
    }
#endregion

#region castle and client other bonus
    /// <summary>
    /// Kingdom bonuses are looked up with the same VIP ids as the VIP bonuses; the castle parameter
    /// is not read here.
    /// </summary>
    public static int HQBuildTimeOtherBonus(CastleModel caslte, ClientModel client)
    {
        return KingdomResourceBonus(client, (int)VIP.RESEARCH_BUILDING_TIME);
    }

    /// <summary>
    /// A castle whose SpecialResource is 1 gets a flat 50 percent more food on top of the kingdom
    /// bonus; 2 does the same for gold and 3 for peasants.
    /// </summary>
    public static int FoodOtherBonus(CastleModel castle, ClientModel client)
    {
        int bonus = 0;
        if (castle.CastleInfo.SpecialResource == 1)
        {
            bonus += 50;
        }
        bonus += KingdomResourceBonus(client, (int)VIP.RESOURCE_FARM);
        return bonus;
    }

    public static int GoldOtherBonus(CastleModel castle, ClientModel client)
    {
        int bonus = 0;
        if (castle.CastleInfo.SpecialResource == 2)
        {
            bonus += 50;
        }
        bonus += KingdomResourceBonus(client, (int)VIP.RESOURCE_PLANTATION);
        return bonus;
    }

    /// <summary>
    /// Population has no other bonus, so this term adds 0.
    /// </summary>
    public static int PopOtherBonus(CastleModel castle, ClientModel client)
    {
        return 0;
    }

    public static int PeasantOtherBonus(CastleModel castle, ClientModel client)
    {
        int bonus = 0;
        if (castle.CastleInfo.SpecialResource == 3)
        {
            bonus += 50;
        }
        bonus += KingdomResourceBonus(client, (int)VIP.RESOURCE_EXPLORATION_TEAM);
        return bonus;
    }

    public static int ResearchTimeOtherBonus(CastleModel castle, ClientModel client)
    {
        return KingdomResourceBonus(client, (int)VIP.TIME_RESEARCH);
    }

    public static int ShieldOtherBonus(CastleModel castle, ClientModel client)
    {
        return KingdomResourceBonus(client, (int)VIP.FACTORY_SHIELD);
    }

    public static int BowOtherBonus(CastleModel castle, ClientModel client)
    {
        return KingdomResourceBonus(client, (int)VIP.FACTORY_BOW);
    }

    public static int HorseOtherBonus(CastleModel castle, ClientModel client)
    {
        return KingdomResourceBonus(client, (int)VIP.FACTORY_HORSE);
    }

    public static int ElephantOtherBonus(CastleModel castle, ClientModel client)
    {
        return KingdomResourceBonus(client, (int)VIP.FACTORY_ELEPHANT);
    }

    public static int ShipOtherBonus(CastleModel castle, ClientModel client)
    {
        return KingdomResourceBonus(client, (int)VIP.FACTORY_SHIP);
    }

    /// <summary>
    /// Sums every kingdom bonus entry whose id matches, so one id listed twice counts twice.
    /// BonusIds and BonusValues are parallel arrays read at the same index. Example: ids [3, 7, 3]
    /// with values [5, 10, 20] give 25 for type 3, and 0 for a type not listed.
    /// </summary>
    public static int KingdomResourceBonus(ClientModel client, int resourceType)
    {
        KingdomInfo kingdomInfo = client.KingdomInfo;
        int bonusSum = 0;
        for (int i = 0; i < kingdomInfo.BonusIds.Length; i++)
        {
            if (kingdomInfo.BonusIds[i] == resourceType)
            {
                bonusSum += kingdomInfo.BonusValues[i];
            }
        }
        return bonusSum;
    }
#endregion

#region castle bonus
    /// <summary>
    /// Building-level bonuses: each reads a building's level and returns one field of that level's
    /// table record.
    /// </summary>
    public static int FoodFarmBonus(CastleModel castle)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.FARM];
        FarmInfo farmInfo = FarmInfo.mapInfo[buildingModel.Level];
        return farmInfo.IncFoodProfit;
    }

    public static int GoldWorkshopBonus(CastleModel castle)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.PLANTATION];
        WorkshopInfo workshopInfo = WorkshopInfo.mapInfo[buildingModel.Level];
        return workshopInfo.IncGoldProfit;
    }

    public static int PopHouseBonus(CastleModel castle)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.MANUVER_CENTER];
        PresidentInfo presidentInfo = PresidentInfo.mapInfo[buildingModel.Level];
        return presidentInfo.IncPopProfit;
    }

    public static int PeasantTrainingGroupBonus(CastleModel castle)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.EXPLORATION_TEAM];
        TrainingGroupInfo trainingGroupInfo = TrainingGroupInfo.mapInfo[buildingModel.Level];
        return trainingGroupInfo.IncPeasantProfit;
    }

    /// <summary>
    /// Capacity and safe amount come from the same WAREHOUSE level record.
    /// </summary>
    public static int CapacityWarehouseBonus(CastleModel castle)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.WAREHOUSE];
        WarehouseInfo warehouseInfo = WarehouseInfo.mapInfo[buildingModel.Level];
        return warehouseInfo.Capacity;
    }

    public static int SafeWarehouseBonus(CastleModel castle)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.WAREHOUSE];
        WarehouseInfo warehouseInfo = WarehouseInfo.mapInfo[buildingModel.Level];
        return warehouseInfo.Safe;
    }

    /// <summary>
    /// Percent off research time for the LIBRARY level; feeds ResearchTimeEffect.
    /// </summary>
    public static int TimeResearchBonus(CastleModel castle)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.LIBRARY];
        LapInfo warehouseInfo = LapInfo.mapInfo[buildingModel.Level];
        return warehouseInfo.ReduceResearchTime;
    }

    public static int SpyCenterPointBonus(CastleModel castle)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.SPY_CENTER];
        SpyCenterInfo spyCenterInfo = SpyCenterInfo.mapInfo[buildingModel.Level];
        return spyCenterInfo.DiemThamBao;
    }

    public static int ShieldBlackSmithBonus(CastleModel castle)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.SWORD_FORGE];
        ShieldFactoryInfo shieldInfo = ShieldFactoryInfo.mapInfo[buildingModel.Level];
        return shieldInfo.ShieldProfit;
    }

    public static int BowFactoryBonus(CastleModel castle)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.ARROW_FORGE];
        BowFactoryInfo bowFactory = BowFactoryInfo.mapInfo[buildingModel.Level];
        return bowFactory.BowProfit;
    }

    public static int HorseFactoryBonus(CastleModel castle)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.HORSE_DOCK];
        HorseFactoryInfo horseFactory = HorseFactoryInfo.mapInfo[buildingModel.Level];
        return horseFactory.HorseProfit;
    }

    public static int ElephantFactoryBonus(CastleModel castle)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.ELEPHANT_DOCK];
        ElephantFactoryInfo factory = ElephantFactoryInfo.mapInfo[buildingModel.Level];
        return factory.ElephantProfit;
    }

    public static int ShipFactoryBonus(CastleModel castle)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.SHIP_DOCK];
        ShipFactoryInfo factory = ShipFactoryInfo.mapInfo[buildingModel.Level];
        return factory.ShipProfit;
    }
    #endregion

    #region base
    /// <summary>
    /// Required workers for the three buildings that have a worker formula; any other type returns
    /// 0, which makes BuildingWorkerEffectPercent report 0.
    /// </summary>
    public static long BuildingWorkers(CastleModel castle, int type)
    {
        switch ((CONSTRUCT)type)
        {
            case CONSTRUCT.FARM:
                return FarmWorkers(castle);
            case CONSTRUCT.PLANTATION:
                return WorkshopWorkers(castle);
            case CONSTRUCT.EXPLORATION_TEAM:
                return TrainingGroupWorkers(castle);
        }
        return 0;
    }

    public static long FarmWorkers(CastleModel castle)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.FARM];
        return FarmWorkers(buildingModel.Level, castle.LandFarm);
    }

    /// <summary>
    /// Required workers grow linearly with land: the level's per-land BaseWorker times land, so 3
    /// per land over 50 land is 150. Workshop and training-group workers follow the same rule with
    /// their own tables.
    /// </summary>
    public static long FarmWorkers(int level, long land)
    {
        FarmInfo farmInfo = FarmInfo.mapInfo[level];
        return farmInfo.BaseWorker * land;
    }

    public static long WorkshopWorkers(CastleModel castle)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.PLANTATION];
        return WorkshopWorkers(buildingModel.Level, castle.LandWorkshop);
    }

    public static long WorkshopWorkers(int level, long land)
    {
        WorkshopInfo workshopInfo = WorkshopInfo.mapInfo[level];
        return workshopInfo.BaseWorker * land;
    }

    public static long TrainingGroupWorkers(CastleModel castle)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.EXPLORATION_TEAM];
        return TrainingGroupWorkers(buildingModel.Level, castle.LandTrainingGroup);
    }

    public static long TrainingGroupWorkers(int level, long land)
    {
        TrainingGroupInfo groupInfo = TrainingGroupInfo.mapInfo[level];
        return groupInfo.BaseWorker * land;
    }

    public static long HousePop(CastleModel castle)
    {
        BuildingModel buildingModel = castle.Buildings[(int)CONSTRUCT.MANUVER_CENTER];
        return HousePop(buildingModel.Level, castle.LandPresident);
    }

    /// <summary>
    /// Population cap: per-land base times land, truncated, plus the level's flat bonus.
    /// </summary>
    public static long HousePop(int level, long land)
    {
        PresidentInfo presidentInfo = PresidentInfo.mapInfo[level];
        return (long)(presidentInfo.MaxPopBase * land) + presidentInfo.MaxPopBonus;
    }

    /// <summary>
    /// Gold and food storage equal the raw capacity; the equipment types below divide it by 50, 50,
    /// 100, 200 and 500.
    /// </summary>
    public static long WarehouseCapacityGold(long capacity)
    {
        return capacity;
    }

    public static long WarehouseCapacityFood(long capacity)
    {
        return capacity;
    }

    /// <summary>
    /// Integer division drops remainders: capacity 149 holds 2 shields and 1 horse.
    /// </summary>
    public static long WarehouseCapacityShield(long capacity)
    {
        return capacity / 50;
    }

    public static long WarehouseCapacityBow(long capacity)
    {
        return capacity / 50;
    }

    public static long WarehouseCapacityHorse(long capacity)
    {
        return capacity / 100;
    }

    public static long WarehouseCapacityElephant(long capacity)
    {
        return capacity / 200;
    }

    public static long WarehouseCapacityShip(long capacity)
    {
        return capacity / 500;
    }
    #endregion

    #region hero
    /// <summary>
    /// Headquarters staff bonus: one point per 20 of strength plus intelligence, floored, then
    /// scaled by proficiency; no skill adds to it. Example: 150 + 250 = 400 gives 20, and at
    /// proficiency 60 floor(20 * 0.8) = 16.
    /// </summary>
    public static int ResourceTongTranBonus(HeroModel heroModel, int proficiency)
    {
        if (heroModel == null)
        {
            return 0;
        }
        int raw = Mathf.FloorToInt((heroModel.Strength + heroModel.Intelligence) / 20f);
        return RealFuncEffect(raw, proficiency);
    }

    /// <summary>
    /// Library staff bonus in tenths of a percent: intelligence / 15, plus the skill bonus when the
    /// hero has PLAN, then proficiency scaling and a factor of 0.1. Intelligence 150 gives 10; at
    /// proficiency 50 that becomes 7, returned as 0.7.
    /// </summary>
    public static float ResearchTimeDaiHocSiBonus(HeroModel heroModel, int proficiency)
    {
        if (heroModel == null)
        {
            return 0;
        }
        int raw = Mathf.FloorToInt(heroModel.Intelligence / 15f);
        // A matching skill adds 5 percent of raw per skill level through HeroSkillBonusEffect; the
        // hero formulas below do the same with their own skill.
        if (heroModel.KyNang.Id == (int)HERO_SKILL.PLAN)
        {
            raw += HeroSkillBonusEffect(raw, heroModel.KyNang.TotalLevel);
        }
        return RealFuncEffect(raw, proficiency) * 0.1f;
    }

    /// <summary>
    /// Spy staff bonus from agility / 15; both ANALYZE and FACELESS_MAN count, the same pair
    /// IsSameSkill treats as one skill.
    /// </summary>
    public static int SpyPointKhuMatSuBonus(HeroModel heroModel, int proficiency)
    {
        if (heroModel == null)
        {
            return 0;
        }
        int raw = Mathf.FloorToInt(heroModel.Agility / 15f);
        if (heroModel.KyNang.Id == (int)HERO_SKILL.ANALYZE || heroModel.KyNang.Id == (int)HERO_SKILL.FACELESS_MAN)
        {
            raw += HeroSkillBonusEffect(raw, heroModel.KyNang.TotalLevel);
        }
        return RealFuncEffect(raw, proficiency);
    }

    /// <summary>
    /// Farm staff bonus. Example: intelligence 100 gives raw 20; GRANARY at total level 4 adds
    /// floor(5 * 4 * 20 / 100f) = 4 for 24; at proficiency 50 floor(24 * 0.75) = 18.
    /// </summary>
    public static int FoodDienSoBonus(HeroModel heroModel, int proficiency)
    {
        if (heroModel == null)
        {
            return 0;
        }
        int raw = Mathf.FloorToInt(heroModel.Intelligence / 5f);
        if (heroModel.KyNang.Id == (int)HERO_SKILL.GRANARY)
        {
            raw += HeroSkillBonusEffect(raw, heroModel.KyNang.TotalLevel);
        }
        return RealFuncEffect(raw, proficiency);
    }

    /// <summary>
    /// Same rule for the PLANTATION staff hero with the FROND skill.
    /// </summary>
    public static int GoldBaoPhoBonus(HeroModel heroModel, int proficiency)
    {
        if (heroModel == null)
        {
            return 0;
        }
        int raw = Mathf.FloorToInt(heroModel.Intelligence / 5f);
        if (heroModel.KyNang.Id == (int)HERO_SKILL.FROND)
        {
            raw += HeroSkillBonusEffect(raw, heroModel.KyNang.TotalLevel);
        }
        return RealFuncEffect(raw, proficiency);
    }

    /// <summary>
    /// Intelligence / 3 is the steepest intelligence rate here: 90 intelligence gives raw 30.
    /// </summary>
    public static int PopChuSuBonus(HeroModel heroModel, int proficiency)
    {
        if (heroModel == null)
        {
            return 0;
        }
        int raw = Mathf.FloorToInt(heroModel.Intelligence / 3f);
        if (heroModel.KyNang.Id == (int)HERO_SKILL.COORDINATION)
        {
            raw += HeroSkillBonusEffect(raw, heroModel.KyNang.TotalLevel);
        }
        return RealFuncEffect(raw, proficiency);
    }

    /// <summary>
    /// Strength-based formulas start here: exploration team at strength / 5, barracks at strength /
    /// 3, warehouse and equipment buildings at strength / 5, each with its own skill.
    /// </summary>
    public static int PeasantPhuUyBonus(HeroModel heroModel, int proficiency)
    {
        if (heroModel == null)
        {
            return 0;
        }
        int raw = Mathf.FloorToInt(heroModel.Strength / 5f);
        if (heroModel.KyNang.Id == (int)HERO_SKILL.ADMINISTRATION)
        {
            raw += HeroSkillBonusEffect(raw, heroModel.KyNang.TotalLevel);
        }
        return RealFuncEffect(raw, proficiency);
    }

    public static int MoBinhDoUyBonus(HeroModel heroModel, int proficiency)
    {
        if (heroModel == null)
        {
            return 0;
        }
        int raw = Mathf.FloorToInt(heroModel.Strength / 3f);
        if (heroModel.KyNang.Id == (int)HERO_SKILL.COMMAND)
        {
            raw += HeroSkillBonusEffect(raw, heroModel.KyNang.TotalLevel);
        }
        return RealFuncEffect(raw, proficiency);
    }

    public static int LuyenBinhDoUyBonus(HeroModel heroModel, int proficiency)
    {
        if (heroModel == null)
        {
            return 0;
        }
        int raw = Mathf.FloorToInt(heroModel.Strength / 3f);
        if (heroModel.KyNang.Id == (int)HERO_SKILL.COMMAND)
        {
            raw += HeroSkillBonusEffect(raw, heroModel.KyNang.TotalLevel);
        }
        return RealFuncEffect(raw, proficiency);
    }

    public static int CapacityGiamBaBonus(HeroModel heroModel, int proficiency)
    {
        if (heroModel == null)
        {
            return 0;
        }
        int raw = Mathf.FloorToInt(heroModel.Strength / 5f);
        if (heroModel.KyNang.Id == (int)HERO_SKILL.SIMPLIFY)
        {
            raw += HeroSkillBonusEffect(raw, heroModel.KyNang.TotalLevel);
        }
        return RealFuncEffect(raw, proficiency);
    }

    public static int SafeGiamBaBonus(HeroModel heroModel, int proficiency)
    {
        if (heroModel == null)
        {
            return 0;
        }
        int raw = Mathf.FloorToInt(heroModel.Strength / 5f);
        if (heroModel.KyNang.Id == (int)HERO_SKILL.SIMPLIFY)
        {
            raw += HeroSkillBonusEffect(raw, heroModel.KyNang.TotalLevel);
        }
        return RealFuncEffect(raw, proficiency);
    }

    public static int EquipmentCheSuBonus(HeroModel heroModel, int proficiency)
    {
        if (heroModel == null)
        {
            return 0;
        }
        int raw = Mathf.FloorToInt(heroModel.Strength / 5f);
        if (heroModel.KyNang.Id == (int)HERO_SKILL.FORGE)
        {
            raw += HeroSkillBonusEffect(raw, heroModel.KyNang.TotalLevel);
        }
        return RealFuncEffect(raw, proficiency);
    }
    #endregion
#endregion

#region LMResearch
    /// <summary>
    /// Research-tree tables indexed [type][level], holding total exp and record id; only rows 1-11
    /// are allocated, each with 11 cells for levels 0-10.
    /// </summary>
    private static int[][] lmrExp;
    private static int[][] lmrId;
    /// <summary>
    /// Must run before FindLMRExpTree or FindLMRId, which index these arrays directly.
    /// </summary>
    public static void LoadLMRExpTree()
    {
        int numTypes = 12; // type 0 not used
        lmrExp = new int[numTypes][];
        lmrId = new int[numTypes][];
        for (int i = 1; i < numTypes; i++)
        {
            lmrExp[i] = new int[11];
            lmrId[i] = new int[11];
        }

        int numRecord = LMResearchInfo.mapInfo.Count;
        // Reads records by id 1..Count, which needs ids contiguous from 1; each record lands at
        // its own type and level.
        for (int i = 1; i <= numRecord; i++)
        {
            LMResearchInfo info = LMResearchInfo.mapInfo[i];
            lmrExp[info.Type][info.Level] = info.TotalExp;
            lmrId[info.Type][info.Level] = info.id;
        }
    }

    /// <summary>
    /// Returns the cached row itself, not a copy, so a caller that writes into it changes the table
    /// for every later caller.
    /// </summary>
    public static int[] FindLMRExpTree(int lmResearchType)
    {
        return lmrExp[lmResearchType];
    }

    /// <summary>
    /// Record id for a type and level; a cell in rows 1-11 that no record filled reads 0.
    /// </summary>
    public static int FindLMRId(int lmResearchType, int level)
    {
        return lmrId[lmResearchType][level];
    }

    /// <summary>
    /// Finds the castle whose difficulty lies strictly between 0 and 1, first among castles in
    /// progress, then among occupied ones. List.Find returns 0 when nothing matches, so 0 both
    /// triggers the second search and is the not-found result.
    /// </summary>
    public static int TutorialCastleId(ClientModel client)
    {
        List<int> castleIds;

        castleIds = new List<int>(client.UserCastles.InProgressCastles.Dictionary.Keys);
        int tutorialCastleId = castleIds.Find(castleId => {
            float diff = CastleInfo.mapInfo[castleId].Difficulty;
            return (diff > 0 && diff < 1);
        });

        if (tutorialCastleId == 0)
        {
            castleIds = new List<int>(client.UserCastles.OccupiedCastles.Dictionary.Keys);
            tutorialCastleId = castleIds.Find(castleId => {
                float diff = CastleInfo.mapInfo[castleId].Difficulty;
                return (diff > 0 && diff < 1);
            });
        }

        return tutorialCastleId;
    }
#endregion

    /// <summary>
    /// True for the five castle types listed; any other type counts as enabled.
    /// </summary>
    public static bool IsCastleDisabled(int castleType)
    {
        return castleType == (int)CastleType.CHICH_DAO ||
            castleType == (int)CastleType.CAU_THUC ||
            castleType == (int)CastleType.THANH_CAO ||
            castleType == (int)CastleType.RECOVERY ||
            castleType == (int)CastleType.DISABLED;
    }

#region Forces
    /// <summary>
    /// Returns -1 when no valid hero is deployed, otherwise the troop slots still free: troop size
    /// 5 with 3 deployed heroes gives 2. The ClientModel comes from GameFlow.Instance and is passed
    /// on, so only heroes the client knows count.
    /// </summary>
    public static int CheckNotifyForces(ArmyForceParams forces)
    {
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        int troopSize = clientModel.BattleData.TroopSize;
        int numDeployHeroes = NumDeployHeroes(forces, clientModel);
        if (numDeployHeroes == 0)
        {
            return -1;
        }
        return troopSize - numDeployHeroes;
    }

    /// <summary>
    /// Counts slots with a hero, a soldier type and a positive deployed count. With a client, a
    /// hero id the client cannot resolve is skipped; with the default null, every such slot counts.
    /// </summary>
    public static int NumDeployHeroes(ArmyForceParams forcesData, ClientModel client = null)
    {
        int count = 0;
        foreach (PackTroopParams packTroop in forcesData.Dictionary.Values)
        {
            if (packTroop.HeroId > 0 && packTroop.SoldierId > 0 && packTroop.DeployedNumber > 0)
            {
                if(client == null || client.GetHero(packTroop.HeroId) != null)
                    ++count;
            }
        }
        return count;
    }

    /// <summary>
    /// Soldiers deployed, weighting each slot's count by its soldier type's Unit: 10 of a type with
    /// Unit 3 count as 30.
    /// </summary>
    public static int NumDeploySoldiers(ArmyForceParams forcesData)
    {
        int count = 0;
        foreach (PackTroopParams packTroop in forcesData.Dictionary.Values)
        {
            if (packTroop.HeroId > 0 && packTroop.SoldierId > 0 && packTroop.DeployedNumber > 0)
            {
                count += packTroop.DeployedNumber * SoldierInfo.mapInfo[packTroop.SoldierId].Unit;
            }
        }
        return count;
    }

    /// <summary>
    /// Capacity of every slot that has a hero, deployed or not, from the hero's Soliders; a hero
    /// the client cannot resolve adds 0.
    /// </summary>
    public static int NumMaxDeploySoldiers(ArmyForceParams forcesData, ClientModel client)
    {
        int count = 0;
        foreach (PackTroopParams packTroop in forcesData.Dictionary.Values)
        {
            if (packTroop.HeroId > 0)
            {
                HeroModel hModel = client.GetHero(packTroop.HeroId);
                count += (hModel != null ? hModel.Soliders : 0);
            }
        }
        return count;
    }
#endregion

#region warlord
    /// <summary>
    /// Titles sorted by NeedGlory, highest first, built on the first GloryLevel call; nothing here
    /// clears it afterwards.
    /// </summary>
    private static List<WarlordTitleInfo> sortedWarlordTitles;

    /// <summary>
    /// Highest title whose glory requirement is met. Example: requirements 0, 100 and 500 for ids
    /// 1, 2 and 3 give id 2 for 250 glory and id 3 for 500. Glory below every requirement returns
    /// 1.
    /// </summary>
    public static int GloryLevel(long glory)
    {
        if (sortedWarlordTitles == null)
        {
            sortedWarlordTitles = new List<WarlordTitleInfo>(WarlordTitleInfo.mapInfo.Values);
            sortedWarlordTitles.Sort(
                delegate(WarlordTitleInfo x, WarlordTitleInfo y)
                {
                    return y.NeedGlory.CompareTo(x.NeedGlory);
                }
            );
        }

        // Because the list is descending, the first met requirement is the highest one.
        for (int i = 0, iLen = sortedWarlordTitles.Count; i < iLen; i++)
        {
            if (glory >= sortedWarlordTitles[i].NeedGlory)
            {
                return sortedWarlordTitles[i].id;
            }
        }
        return 1;
    }
#endregion

#region Heroes
    public static int HeroLevelFromExp(int heroExp)
    {
        if (sHeroExpRanges == null)
        {
            // HeroExpInfo[i].Exp is the exp needed for level i, so level i - 1 spans from the
            // previous threshold up to it. Example: 100 for level 2 and 300 for level 3 give level
            // 1 as [0, 100) and level 2 as [100, 300). Building stops at HERO_LEVEL_MAX or at the
            // first missing level.
            sHeroExpRanges = new List<ValueRange>();
            int low = 0;
            for (int i = 2; i <= HERO_LEVEL_MAX; i++)
            {
                if (!HeroExpInfo.mapInfo.ContainsKey(i)) break;
                int high = HeroExpInfo.mapInfo[i].Exp;
                sHeroExpRanges.Add(new ValueRange { Id = i - 1, Lower = low, Upper = high });
                low = high;
            }
        }

        // The lower bound is inclusive and the upper one exclusive, so exp equal to a boundary
        // belongs to the higher level. Exp past every range returns HERO_LEVEL_MAX.
        ValueRange range = sHeroExpRanges.Find(r => heroExp >= r.Lower && heroExp < r.Upper);
        if (range != null)
        {
            return range.Id;
        }
        return HERO_LEVEL_MAX;
    }

    /// <summary>
    /// Title comparisons by enum value: a level above HEROIC counts as teacher and a level below
    /// LEGENDARY as student.
    /// </summary>
    public static bool IsTeacher(int level)
    {
        return level > (int)HERO_TITLE.HEROIC;
    }

    public static bool IsStudent(int level)
    {
        return level < (int)HERO_TITLE.LEGENDARY;
    }

    /// <summary>
    /// Cash to raise loyalty: one per started 10 points below 110. Loyalty 95 costs ceil(1.5) = 2
    /// and 100 costs 1.
    /// </summary>
    public static int CostCashIncHeroLoyal(int loyal)
    {
        int cash = Mathf.CeilToInt((110 - loyal) / 10f);
        return cash;
    }

    /// <summary>
    /// Gold cost is 1000 per point below 100: 95 costs 5000, and 100 or more is free.
    /// </summary>
    public static int CostGoldIncHeroLoyal(int loyal)
    {
        if (loyal < 100)
        {
            return (100 - loyal) * 1000;
        }
        return 0;
    }

    /// <summary>
    /// Age percent from the first of four age brackets whose Max is above the hero's age. An age
    /// past the last bracket gives 0, which zeroes the HeroLevel stats below.
    /// </summary>
    public static int HeroAgeEffect(HeroModel hero)
    {
        int age = hero.Age(ClientModel.ServerNow);
        for (int i = 1; i <= 4; i++)
        {
            AgeInfo ageInfo = AgeInfo.mapInfo[i];
            if (age < ageInfo.Max) return ageInfo.Effect;
        }
        return 0;
    }

    /// <summary>
    /// Stat after loyalty and age: base times loyalty percent times age percent. Example: base 200,
    /// loyalty 90 and age effect 110 give 200 * 90 * 110 / 10000 = 198.
    /// </summary>
    public static int HeroLevelStrength(HeroModel hero)
    {
        int ageEffect = HeroAgeEffect(hero);
        return (int)(HeroBaseStrength(hero) * hero.Loyal * ageEffect / 10000f);
    }

    public static int HeroLevelIntelligence(HeroModel hero)
    {
        int ageEffect = HeroAgeEffect(hero);
        return (int)(HeroBaseIntelligence(hero) * hero.Loyal * ageEffect / 10000f);
    }

    public static int HeroLevelAgility(HeroModel hero)
    {
        int ageEffect = HeroAgeEffect(hero);
        return (int)(HeroBaseAgility(hero) * hero.Loyal * ageEffect / 10000f);
    }

    public static int HeroLevelSoldiers(HeroModel hero)
    {
        int ageEffect = HeroAgeEffect(hero);
        return (int)(HeroBaseSoldiers(hero) * hero.Loyal * ageEffect / 10000f);
    }

    public static float HeroBaseStrength(HeroModel hero)
    {
        float devStrength = HeroDevStrength(hero);
        return HeroBaseStat(devStrength, hero.Level, hero.HeroInfo.Strength);
    }

    public static float HeroBaseIntelligence(HeroModel hero)
    {
        float devIntelligence = HeroDevIntelligence(hero);
        return HeroBaseStat(devIntelligence, hero.Level, hero.HeroInfo.Intelligence);
    }

    public static float HeroBaseAgility(HeroModel hero)
    {
        float devAgility = HeroDevAgility(hero);
        return HeroBaseStat(devAgility, hero.Level, hero.HeroInfo.Agility);
    }

    public static float HeroBaseSoldiers(HeroModel hero)
    {
        float devSoldiers = HeroDevSoldier(hero);
        return HeroBaseStat(devSoldiers, hero.Level, hero.HeroInfo.Soldiers);
    }

    /// <summary>
    /// A stat grows linearly from level 1: growth 2.5 at level 11 over a base of 50 gives 75.
    /// </summary>
    public static float HeroBaseStat(float devVal, int level, int stat)
    {
        return devVal * (level - 1) + stat;
    }

    public static float HeroDevStrength(HeroModel hero)
    {
        return HeroDevStat(hero.HeroInfo.DevStr, hero.RebornCount);
    }

    public static float HeroDevIntelligence(HeroModel hero)
    {
        return HeroDevStat(hero.HeroInfo.DevIntel, hero.RebornCount);
    }

    public static float HeroDevAgility(HeroModel hero)
    {
        return HeroDevStat(hero.HeroInfo.DevAgi, hero.RebornCount);
    }

    public static float HeroDevSoldier(HeroModel hero)
    {
        return HeroDevStat(hero.HeroInfo.DevSoldiers, hero.RebornCount);
    }

    /// <summary>
    /// Each rebirth raises the growth per level by 20 percent of the original: 2.5 after two
    /// rebirths becomes 3.5.
    /// </summary>
    public static float HeroDevStat(float devInc, int reborn)
    {
        return devInc * (1 + 0.2f * reborn);
    }

    /// <summary>
    /// Adds retirement items to items: 30 percent of the hero's total exp, including past rebirths,
    /// broken into exp items; 30 percent of the skill exp broken the same way; a rarity-based item;
    /// and one more item type with count 0. Dictionary.Add throws on a key already present, so
    /// items must not already hold these item types.
    /// </summary>
    public static void HeroRetireRewards(HeroModel hero, Dictionary<int, int> items)
    {
        long totalExp = hero.ExpSum;
        // With rebirths, the rebirth table's TotalExp for the current count is added to the
        // current-life exp.
        if (hero.RebornCount > 0)
        {
            totalExp += RebornInfo.mapInfo[hero.RebornCount].TotalExp;
        }
        totalExp = (int)(0.3f * totalExp);

        // Hero exp is split greedily: gold per 100000, silver per 10000 of the rest, bronze per
        // 1000 of what remains, and anything under 1000 is dropped. Example: 1234567 exp becomes
        // 370370, so 3 gold, 7 silver and 0 bronze.
        int gold = Mathf.FloorToInt(totalExp / 100000f);
        int ironger = Mathf.FloorToInt((totalExp % 100000) / 10000f);
        int iron = Mathf.FloorToInt((totalExp % 100000) % 10000 / 1000f);
        // Item types with a zero count are left out.
        if (gold > 0) items.Add((int)ITEM_TYPE.RETIRE_EXP_HERO_GOLD, gold);
        if (ironger > 0) items.Add((int)ITEM_TYPE.RETIRE_EXP_HERO_SILVER, ironger);
        if (iron > 0) items.Add((int)ITEM_TYPE.RETIRE_EXP_HERO_BRONZE, iron);

        totalExp = hero.KyNang.Exp;
        totalExp = (int)(0.3f * totalExp);

        // Skill exp uses units of 5000, 500 and 100: 20000 skill exp becomes 6000, so 1 gold, 2
        // silver and 0 bronze.
        gold = Mathf.FloorToInt(totalExp / 5000f);
        ironger = Mathf.FloorToInt((totalExp % 5000) / 500f);
        iron = Mathf.FloorToInt((totalExp % 5000) % 500 / 100f);
        if (gold > 0) items.Add((int)ITEM_TYPE.RETIRE_EXP_SKILL_GOLD, gold);
        if (ironger > 0) items.Add((int)ITEM_TYPE.RETIRE_EXP_SKILL_SILVER, ironger);
        if (iron > 0) items.Add((int)ITEM_TYPE.RETIRE_EXP_SKILL_BRONZE, iron);

        // Rare 0 picks one item type and any other value the other; the count is 1 plus the
        // rebirths.
        int itemRetire = hero.HeroInfo.Rare == 0 ? (int)ITEM_TYPE.CUA_CAY_CO : (int)ITEM_TYPE.CUA_MA_QUY;
        int num = 1 + hero.RebornCount;
        items.Add(itemRetire, num);
        // This entry is added with a count of 0 on every call that gets this far.
        items.Add((int)ITEM_TYPE.TUI_TRAI_CAY, 0);
    }

    /// <summary>
    /// Summon price from the sum of the four base stats: (sum - 220) * 2 + 99, clamped to 99..399.
    /// Sum 250 costs 159; 220 or less costs 99; 370 or more costs 399.
    /// </summary>
    public static int CostSummonHero(HeroInfo hInfo)
    {
        int itemCost = hInfo.Intelligence + hInfo.Strength + hInfo.Soldiers + hInfo.Agility;
        return Mathf.Clamp((itemCost - 220) * 2 + 99, 99, 399);
    }

    /// <summary>
    /// One level's exp band: Lower inclusive, Upper exclusive, Id the level.
    /// </summary>
    private class ValueRange
    {
        public int Id;
        public int Lower;
        public int Upper;
    }

    private static List<ValueRange> sHeroExpRanges;

    public const int HERO_LEVEL_MAX = 119;
    public const int VIP_LEVEL_MAX = 15;
#endregion

#region Equipment
    /// <summary>
    /// Gold to raise equipment from levelFrom to levelTo, summing NeedGold for each level gained
    /// (levelFrom + 1 through levelTo); from 3 to 5 adds levels 4 and 5. A levelTo at or below
    /// levelFrom costs 0.
    /// </summary>
    public static int GoldUpgradeLevelEquipment(int levelFrom, int levelTo)
    {
        int numGold = 0;
        for (int i = levelFrom + 1; i <= levelTo; i++)
        {
            numGold += ClothesLevelInfo.mapInfo[i].NeedGold;
        }
        return numGold;
    }

    /// <summary>
    /// Takes the COPPER research percent off with the discount truncated: 1000 at 15 percent costs
    /// 850, and 99 at 15 percent costs 99 - 14 = 85.
    /// </summary>
    public static int CostGoldUpgradeEquipment(int gold, ClientModel client)
    {
        return gold -= (int)(gold * client.GetReserchEffect(RESEARCH.COPPER) / 100f);
    }

    public static long CostGoldUpgradeSeal(int exp, ClientModel client)
    {
        // 900 gold per exp point, then research discount.
        long gold = (long)exp * 900;
        // The cast to long above keeps exp * 900 in 64-bit arithmetic; the discount is truncated
        // as in CostGoldUpgradeEquipment.
        gold -= (int)(gold * client.GetReserchEffect(RESEARCH.COPPER) / 100f);
        return gold;
    }
#endregion

#region Specified construct upgrade
    /// <summary>
    /// Same discount shape with the STATE_FARM research.
    /// </summary>
    public static int CostGoldUpgradeBuilding(int gold, ClientModel client)
    {
        return gold - (int)(gold * client.GetReserchEffect(RESEARCH.STATE_FARM) / 100f);
    }

    /// <summary>
    /// Both reductions are taken from the original seconds, so they add rather than compound: 1000
    /// seconds with 10 percent research and 20 percent HQ give 1000 - 100 - 200 = 700, not 720.
    /// </summary>
    public static int CostTimeUpgradeBuilding(int seconds, CastleModel castleData, ClientModel client)
    {
        int reduction = seconds;
        reduction -= (int)(seconds * client.GetReserchEffect(RESEARCH.QUARRY) / 100f);
        reduction -= (int)(seconds * HQEffectBuildTime(castleData, client) / 100f);
        return reduction;
    }

    /// <summary>
    /// Research time less the capital castle's ResearchTimeEffect percent, truncated: 600 seconds
    /// at 12.5 percent lose 75 and take 525.
    /// </summary>
    public static int CostTimeResearch(int seconds, ClientModel client)
    {
        int reduction = seconds;
        float duration = ResearchTimeEffect(client.CapitalCastle, client);
        int timeReduction = (int)(duration * seconds / 100);
        return reduction - timeReduction;
    }
#endregion

#region VIP
    /// <summary>
    /// Cash value of VIP exp: 9 per 100 exp, rounded up, so 250 exp is ceil(22.5) = 23.
    /// </summary>
    public static int CashFromVIPExp(int exp)
    {
        return Mathf.CeilToInt(exp / 100f * 9);
    }
    /// <summary>
    /// Each item list is rebuilt on every call, so callers may change the returned list; the order
    /// added here is the order returned.
    /// </summary>
    public static List<int> VipAddTimeItems()
    {
        List<int> itemList = new List<int>();
        itemList.Add((int)ITEM_TYPE.TRANSPORT_HORSE);
        itemList.Add((int)ITEM_TYPE.TRANSPORT_BARK);
        itemList.Add((int)ITEM_TYPE.TRANSPORT_CARAVAN);
        itemList.Add((int)ITEM_TYPE.TRANSPORT_ELEPHANT);
        itemList.Add((int)ITEM_TYPE.TRANSPORT_SHIP);
        itemList.Add((int)ITEM_TYPE.TRANSPORT_SUCCESSION);
        return itemList;
    }
    public static List<int> VipAddExpItems()
    {
        List<int> itemList = new List<int>();
        itemList.Add((int)ITEM_TYPE.EXP_VIP_BRONZE);
        itemList.Add((int)ITEM_TYPE.EXP_VIP_SILVER);
        itemList.Add((int)ITEM_TYPE.EXP_VIP_GOLD);
        itemList.Add((int)ITEM_TYPE.EXP_VIP_DIAMOND);
        itemList.Add((int)ITEM_TYPE.EXP_VIP_KEY);
        return itemList;
    }

    public static List<int> HeroAddExpItems()
    {
        List<int> itemList = new List<int>();
        itemList.Add((int)ITEM_TYPE.EXP_HERO_BRONZE);
        itemList.Add((int)ITEM_TYPE.EXP_HERO_SILVER);
        itemList.Add((int)ITEM_TYPE.EXP_HERO_GOLD);
        return itemList;
    }

    public static List<int> HeroAddSkillExpItems()
    {
        List<int> itemList = new List<int>();
        itemList.Add((int)ITEM_TYPE.EXP_SKILL_BRONZE);
        itemList.Add((int)ITEM_TYPE.EXP_SKILL_SILVER);
        itemList.Add((int)ITEM_TYPE.EXP_SKILL_GOLD);
        return itemList;
    }

#endregion

#region Shop
    /// <summary>
    /// Shop ids whose Handler matches the given kind, in the table's key order; each call builds a
    /// fresh list.
    /// </summary>
    public static List<int> ShopSpecialItems()
    {
        List<int> list = new List<int>(ShopInfo.mapInfo.Keys);
        list.RemoveAll(id => ShopInfo.mapInfo[id].Handler != (int)SHOP_HANDLER.SPECIAL);
        return list;
    }

    public static List<int> ShopResourceItems()
    {
        List<int> list = new List<int>(ShopInfo.mapInfo.Keys);
        list.RemoveAll(id => ShopInfo.mapInfo[id].Handler != (int)SHOP_HANDLER.RESOURCE);
        return list;
    }

    public static List<int> ShopUpgradeItems()
    {
        List<int> list = new List<int>(ShopInfo.mapInfo.Keys);
        list.RemoveAll(id => ShopInfo.mapInfo[id].Handler != (int)SHOP_HANDLER.UPGRADE);
        return list;
    }

#endregion

#region Event
    // Event ids (EventId), named as the event screens know them.
    public const int NapThe = EventId.EVENT_NAP_TIEN_LAN_DAU;
    public const int AnhHungHoiTu = EventId.EVENT_ANH_HUNG_HOI_TUU;
    public const int HoTroTanThu = EventId.EVENT_HO_TRO_TAN_THU;
    public const int KhoiSuThuanLoi = EventId.EVENT_KHOI_SU_THUAN_LOI;
    public const int FreeHeroWeekEvent = EventId.EVENT_FREE_HERO_WEEKEND;
    public const int GiftMonthlyEvent = EventId.EVENT_QUA_NAP_THANG;
    public const int GiftDailyEvent = EventId.EVENT_QUA_NAP_NGAY;
    public const int RuongThoChangBang = EventId.EVENT_TRANG_BI_HOANG_KIM;
    public const int BaoNgocHangNgay = EventId.EVENT_BAO_NGOC_HANG_NGAY;
    public const int eventKmTet = EventId.EVENT_KHUYEN_MAI_TET;
    public const int eventLiXiTet = EventId.EVENT_LI_XI_TET;
    public const int eventLocXuan = EventId.EVENT_LOC_XUAN;
    public const int hm3004 = EventId.EVENT_30_04;
    public const int hmHotSummerEvent = EventId.EVENT_HE_SOI_DONG;
    public const int IWillComebackBigEvent = EventId.EVENT_TAI_NGO;
    public const int LoanTheAnhHung = EventId.EVENT_LOAN_THE_ANH_HUNG;
    public const int hmHotSummerEvent2 = EventId.EVENT_SUMMBER_1;
    public const int hmSpring0209 = EventId.EVENT_SEAL;
    public const int hmHotSummerEvent3 = EventId.EVENT_TRUNG_THU;
    public const int hmNov2017 = EventId.EVENT_NOVEMBER_2017;
    public const int hmDec2017 = EventId.EVENT_DEC_2017;
    public const int hmDec2017_2 = EventId.EVENT_JAN_2018;
    public const int hmDec2017_3 = EventId.EVENT_LUNAR_NEW_YEAR_2018;
    public const int HmTetFlowerEvent = EventId.EVENT_TET_FLOWER_2018;
    public const int hmDec2017_5 = EventId.EVENT_MARCH_2018;
    public const int hmHotSummerEvent4 = EventId.EVENT_8_3_2018;
    public const int hmEnchantSealEvent = EventId.EVENT_ENCHANT_SEAL;
    public const int hmEventSKKM = EventId.EVENT_SU_KIEN_KHUYEN_MAI;

    // Resource ids (ResourceType) whose amount ClientModel.GetResourceAvailable knows.
    public const int Gold = ResourceType.RES_GOLD;
    public const int Cash = ResourceType.RES_CASH;
    public const int GuildCoin = ResourceType.RES_XU_LM;
    public const int ArenaCoin = ResourceType.RES_ARENA_COIN;
    // A second id that reads as gold; no ResourceType names it, so it takes the next free id.
    public const int SoldierGold = ResourceType.RES_ARENA_COIN + 1;

    /// <summary>
    /// Event ids for the event list: hidden ones removed, the rest sorted by Priority, highest
    /// first. List.Sort is not stable, so events with equal priority may come out in any order.
    /// </summary>
    public static List<int> EventRewardIds()
    {
        List<int> list = new List<int>(EventInfo.mapInfo.Keys);
        list.RemoveAll(x => { return EventInfo.mapInfo[x].HideInEventList > 0; });
        list.Sort(delegate(int id1, int id2) { return EventInfo.mapInfo[id2].Priority.CompareTo(EventInfo.mapInfo[id1].Priority); });
        return list;
    }

    /// <summary>
    /// Copies the event's Rewards into a new list so changes by the caller do not reach the table
    /// record.
    /// </summary>
    public static List<int> EventRewards(int eventId)
    {
        EventInfo eventInfo = EventInfo.mapInfo[eventId];
        List<int> list = new List<int>(eventInfo.Rewards);
        return list;
    }
#endregion

#region Sale off
    /// <summary>
    /// Sale price and percent off: a priceOff of 0 means use the table's RealCash, raised to at
    /// least 1. The percent uses integer division and truncates: original 200 at price 150 gives
    /// 25, and at price 1 gives 199 * 100 / 200 = 99.
    /// </summary>
    public static void GetSaleOffInfo(int saleId, int priceOff, out int offPercent, out int offPrice)
    {
        offPrice = priceOff;

        SaleOffInfo saleOffInfo = SaleOffInfo.mapInfo[saleId];
        if (offPrice == 0)
        {
            offPrice = saleOffInfo.RealCash;
            offPrice = Mathf.Max(offPrice, 1);
        }

        offPercent = (saleOffInfo.OriginalCash - offPrice) * 100 / saleOffInfo.OriginalCash;
    }
#endregion

#region Time
    /// <summary>
    /// Whole Unix seconds from the device's UTC clock, truncated.
    /// </summary>
    public static long ClientNow
    {
        get
        {
            return (long)System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1)).TotalSeconds;
        }
    }
    /// <summary>
    /// Alias for ClientNow.
    /// </summary>
    public static long ClientSecNow
    {
        get
        {
            return ClientNow;
        }
    }
    /// <summary>
    /// Unix time in milliseconds from the device clock, kept as a double with its fraction.
    /// </summary>
    public static double ClientMilliSecNow
    {
        get
        {
            return System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1)).TotalMilliseconds;
        }
    }
#endregion

#region daily quest
    /// <summary>
    /// Compares days in the server's time zone: both times are shifted by
    /// ServerTimeZoneShiftSeconds and divided into whole days. Example: with a shift of 25200,
    /// times 61199 and 61200 fall in days 0 and 1, so they differ though only one second apart.
    /// </summary>
    public static bool isDiffDay(long timeA, long timeB)
    {
        int shift = GameFlow.Instance.ServerTimeZoneShiftSeconds;
        bool isDiff = (timeA + (shift)) / 86400 == (timeB  + (shift)) / 86400 ? false : true;
        return isDiff;
    }

    /// <summary>
    /// Server-day number of a time, with the same shift as isDiffDay; secondsOfDay is its inverse.
    /// </summary>
    public static int findServerDay(long time)
    {
        return (int)((time + GameFlow.Instance.ServerTimeZoneShiftSeconds) / SECOND_IN_REAL_DAY);
    }

    /// <summary>
    /// Start of a server day in Unix seconds: day 1 with a shift of 25200 gives 86400 - 25200 =
    /// 61200, and findServerDay(61200) is 1 again.
    /// </summary>
    public static long secondsOfDay(int day)
    {
        return (long)day * SECOND_IN_REAL_DAY - GameFlow.Instance.ServerTimeZoneShiftSeconds;
    }
#endregion

#region speedup day

    public const int SECOND_IN_HOUR = 3600;
    public const int SECOND_IN_REAL_DAY = 86400;
    public const int SECOND_IN_SEASON = 18000;  // 4 seasons to a year, 1500*12 seconds to a season
    /// <summary>
    /// A game year is four seasons of 18000 seconds, so 72000 seconds.
    /// </summary>
    public const int SECOND_IN_YEAR = 72000;    

    /// <summary>
    /// Seasons cycle every 72000 seconds in the order summer, autumn, winter, spring. Example: time
    /// 40000 is season index 2, winter; 80000 is index 4 % 4 = 0, summer.
    /// </summary>
    public static int findCurSeason(long curTime)
    {
        // curTime / SECOND_IN_SEASON is already long integer division, so Mathf.Floor has nothing
        // left to round.
        int season = (int)Mathf.Floor(curTime / SECOND_IN_SEASON);
        season %= 4;
        if (season == 0)
        {
            return (int)SGDNSeason.SUMMER;
        }
        else if (season == 1)
        {
            return (int)SGDNSeason.AUTUMN;
        }
        else if (season == 2)
        {
            return (int)SGDNSeason.WINTER;
        }
        return (int)SGDNSeason.SPRING;
    }

    /// <summary>
    /// Game year count: 150000 seconds is year 2.
    /// </summary>
    public static int findCurYear(long curTime)
    {
        return (int)Mathf.Floor(curTime / SECOND_IN_YEAR);
    }

    /// <summary>
    /// Birth year in game years: age 20 in game year 35 gives 15.
    /// </summary>
    public static int findBirthYear(int age, long now)
    {
        int curYear = DataHelper.findCurYear(now);
        return curYear - age;
    }
#endregion

#region Seal
    /// <summary>
    /// Max level comes from the seal's quality record.
    /// </summary>
    public static int SealLevelMax(Equipment seal)
    {
        return SealLevelMax(seal.Quality);
    }

    public static int SealLevelMax(int Quality)
    {
        SealQualityInfo qualityInfo = SealQualityInfo.mapInfo[Quality];
        return qualityInfo.MaxLevel; 
    }
#endregion

#region Equipment
    public static int EquipmentLevelMax(Equipment equipment)
    {
        return EquipmentLevelMax(equipment.Level, equipment.Quality, equipment.TotalExp);
    }

    /// <summary>
    /// Below level 50 the cap comes from the quality record. From 50 on it climbs the breakthrough
    /// table while totalExp reaches the next level's Exp, stopping at 60. Example: level 52 with
    /// Exp 1000 for 53 and 2000 for 54 and totalExp 1500 gives 53. A level of 60 or more is
    /// returned as is.
    /// </summary>
    public static int EquipmentLevelMax(int level, int quality, int totalExp)
    {
        if (level < 50)
        {
            QualityInfo quaInfo = QualityInfo.mapInfo[quality];
            return quaInfo.MaxLevel;
        }
        for (; level < 60; level++)
        {
            BreakthroughInfo next = BreakthroughInfo.mapInfo[level + 1];
            if (totalExp < next.Exp)
            {
                break;
            }
        }
        return level;
    }

    /// <summary>
    /// Exp the piece gives as breakthrough material: its star and quality records, its breakthrough
    /// level record when above level 50, and a socket record chosen by how many gem slots hold 0.
    /// </summary>
    public static int EquipLimitBreakMaterialExp(Equipment equipment)
    {
        int totalExp = 0;
        ClothesStarInfo sInfo = GetEquipStarInfo(equipment);
        totalExp += sInfo.BreakthroughExp;
        QualityInfo qInfo = QualityInfo.mapInfo[equipment.Quality];
        totalExp += qInfo.BreakthroughExp;
        if (equipment.Level > 50)
        {
            var info = BreakthroughInfo.mapInfo[EquipmentLevelMax(equipment)];
            totalExp += info.BreakthroughExp;
        }
        int socket = 0;
        // Counts gem slots whose id is 0; with all three filled no socket record is added.
        if (equipment.Geme1 == 0) socket += 1; if (equipment.Geme2 == 0) socket += 1; if (equipment.Geme3 == 0) socket += 1;
        if (socket > 0)
        {
            GemSocketInfo socketInfo = GemSocketInfo.mapInfo[socket];
            totalExp += socketInfo.BreakthroughExp;
        }
        return totalExp;
    }

    /// <summary>
    /// Seal exp the piece gives as material, built like EquipLimitBreakMaterialExp but from
    /// ReceiveSealExp fields and the ClothesLevelInfo record at its cap.
    /// </summary>
    public static int SealUpgradeLevelMaterialEquipExp(Equipment equipment)
    {
        int exp = 0;
        ClothesStarInfo sInfo = GetEquipStarInfo(equipment);
        exp += sInfo.ReceiveSealExp;
        QualityInfo qInfo = QualityInfo.mapInfo[equipment.Quality];
        exp += qInfo.ReceiveSealExp;
        if (equipment.Level > 50)
        {
            var info = ClothesLevelInfo.mapInfo[EquipmentLevelMax(equipment)];
            exp += info.ReceiveSealExp;
        }
        int socket = 0;
        if (equipment.Geme1 == 0) socket += 1; if (equipment.Geme2 == 0) socket += 1; if (equipment.Geme3 == 0) socket += 1;
        if (socket > 0)
        {
            GemSocketInfo socketInfo = GemSocketInfo.mapInfo[socket];
            exp += socketInfo.ReceiveSealExp;
        }
        return exp;
    }

    /// <summary>
    /// Seal exp a seal gives as material: its level's exp-tree record plus its seal quality record.
    /// </summary>
    public static int SealUpgradeLevelMaterialSealExp(Equipment equipment)
    {
        int exp = 0;
        SealExpTreeInfo sInfo = SealExpTreeInfo.mapInfo[equipment.Level];
        exp += sInfo.ReceiveSealExp;
        SealQualityInfo qInfo = SealQualityInfo.mapInfo[equipment.Quality];
        exp += qInfo.ReceiveSealExp;
        return exp;
    }

    /// <summary>
    /// Lowest market price: level price (at the cap once level reaches 50), socket price by empty
    /// gem slots, quality and star prices, and, for a piece with a special effect, its effect-level
    /// price plus an optional price for that exact effect.
    /// </summary>
    public static int EquipmentMinPrice(Equipment equip)
    {
        int level = equip.Level < 50 ? equip.Level : EquipmentLevelMax(equip);
        int price = 0;
        // level
        MinimumPriceByLevel mLevelInfo = MinimumPriceByLevel.mapInfo[level];
        price += mLevelInfo.Cash;
        // socket
        int socket = 0;
        if (equip.Geme1 == 0)
            ++socket;
        if (equip.Geme2 == 0)
            ++socket;
        if (equip.Geme3 == 0)
            ++socket;
        // Unlike the material methods, this lookup also runs with 0 empty slots, reading key 0 of
        // MinimumPriceBySocket.
        MinimumPriceBySocket mSocketInfo = MinimumPriceBySocket.mapInfo[socket];
        price += mSocketInfo.Cash;
        // quality
        QualityInfo qualityInfo = QualityInfo.mapInfo[equip.Quality];
        price += qualityInfo.MinimunMarketPrice;
        // star
        ClothesStarInfo sInfo = GetEquipStarInfo(equip);
        price += sInfo.MinimunMarketPrice;
        // dac che
        if (equip.PerEffectId != 0)
        {
            price += DacCheLevelInfo.mapInfo[equip.PerLevel].MinPrice;
            // The key packs effect id and value: id 3 with value 25 gives 3025. When no price
            // exists for that key nothing is added.
            int perType = (equip.PerEffectId * 1000 + equip.PerEffectVal);
            DacCheMinPriceInfo dMinPriceInfo = null;
            if (DacCheMinPriceInfo.mapInfo.TryGetValue(perType, out dMinPriceInfo))
            {
                price += dMinPriceInfo.MinPrice;
            }
        }
        return price;
    }

    /// <summary>
    /// A null piece, or one with no gem id above 0 in any slot, can be broken down.
    /// </summary>
    public static bool EquipmentCanBreak(Equipment equipment)
    {
        return equipment == null || (equipment.Geme1 <= 0 && equipment.Geme2 <= 0 && equipment.Geme3 <= 0);
    }
#endregion

#region sort equipment
    /// <summary>
    /// Attribute filters for SortEquipmentsByAttribute, and type weights for SortEquipmentByType,
    /// where a higher weight sorts earlier.
    /// </summary>
    public const int EQUIP_FILTER_ATT_DEFAULT = 0;
    public const int EQUIP_FILTER_ATT_STR = 1;
    public const int EQUIP_FILTER_ATT_INT = 2;
    public const int EQUIP_FILTER_ATT_AGI = 3;
    public const int EQUIP_FILTER_ATT_SOLDIERS = 4;
    /// <summary>
    /// Weight given to the active type filter; it is above every type weight, so the filtered type
    /// goes first.
    /// </summary>
    public const int EQUIP_FILTER_ACTIVE = 8;
    public const int EQUIP_FILTER_TYPE_HELMET = 7;
    public const int EQUIP_FILTER_TYPE_ARMOR = 6;
    public const int EQUIP_FILTER_TYPE_WEAPON = 5;
    public const int EQUIP_FILTER_TYPE_GLOVES = 4;
    public const int EQUIP_FILTER_TYPE_BOOTS = 3;
    public const int EQUIP_FILTER_TYPE_MOUNT = 2;
    public const int EQUIP_FILTER_TYPE_SEAL = 1;
    public const int EQUIP_FILTER_TYPE_DEFAULT = 0;

    /// <summary>
    /// Weight of a type for sorting: helmets 7 down to seals 1, and 0 for a type not listed. When
    /// the weight equals activeFilter it becomes 8. Example: activeFilter 5 lifts weapons to 8,
    /// ahead of helmets at 7.
    /// </summary>
    public static int GetFilterSortEquipmentTypeWeight(int type, int activeFilter)
    {
        int weight = 0;
        switch (type)
        {
            case ClothesInfo.SEAL:
                weight = EQUIP_FILTER_TYPE_SEAL;
                break;
            case ClothesInfo.WEAPON:
                weight = EQUIP_FILTER_TYPE_WEAPON;
                break;
            case ClothesInfo.GLOVES:
                weight = EQUIP_FILTER_TYPE_GLOVES;
                break;
            case ClothesInfo.HELMET:
                weight = EQUIP_FILTER_TYPE_HELMET;                
                break;
            case ClothesInfo.BOOTS:
                weight = EQUIP_FILTER_TYPE_BOOTS;
                break;
            case ClothesInfo.ARMOR:
                weight = EQUIP_FILTER_TYPE_ARMOR;
                break;
            case ClothesInfo.RIDING:
                weight = EQUIP_FILTER_TYPE_MOUNT;
                break;
        }
        if (weight == activeFilter)
        {
            weight = EQUIP_FILTER_ACTIVE;
        }
        return weight;
    }

    /// <summary>
    /// Sorts in place: higher type weight first, then higher quality, star and level, and finally
    /// name in ascending order.
    /// </summary>
    public static void SortEquipmentByType(List<Equipment> listEquipments, int activeFilter)
    {
        listEquipments.Sort(delegate(Equipment x, Equipment y)
        {
            int wx = GetFilterSortEquipmentTypeWeight(x.EquipmentType, activeFilter);
            int wy = GetFilterSortEquipmentTypeWeight(y.EquipmentType, activeFilter);
            if (wx == wy)
            {
                if (x.Quality == y.Quality)
                {
                    if (x.Star == y.Star)
                    {
                       if (x.Level == y.Level)
                        {
                            return x.EquipmentInfo.Name.CompareTo(y.EquipmentInfo.Name);
                        }
                        return y.Level.CompareTo(x.Level);
                    }
                    return y.Star.CompareTo(x.Star);
                }
                return y.Quality.CompareTo(x.Quality);
            }
            return wy.CompareTo(wx);
        });
    }

    /// <summary>
    /// Sorts in place with empty entries first, then by the chosen attribute value, highest first,
    /// then the same quality, star, level and name tie-breaks as SortEquipmentByType. A filter
    /// value not listed leaves the list as it was.
    /// </summary>
    public static void SortEquipmentsByAttribute(List<Equipment> listEquipments, int filterAtt)
    {
        switch (filterAtt)
        {
            case EQUIP_FILTER_ATT_DEFAULT:
                listEquipments.Sort(delegate(Equipment x, Equipment y)
                {
                    // Empty entries go first.
                    if (x.IsEmpty)
                    {
                        return y.IsEmpty ? 0 : -1;
                    }

                    if (y.IsEmpty)
                    {
                        return 1;
                    }

                    if (x.Quality == y.Quality)
                    {
                        if (x.Star == y.Star)
                        {
                            if (x.Level == y.Level)
                            {
                                return x.EquipmentInfo.Name.CompareTo(y.EquipmentInfo.Name);
                            }
                            return y.Level.CompareTo(x.Level);
                        }
                        return y.Star.CompareTo(x.Star);
                    }
                    return y.Quality.CompareTo(x.Quality);
                });
                break;
            case EQUIP_FILTER_ATT_STR:
                listEquipments.Sort(delegate(Equipment x, Equipment y)
                {
                    if (x.IsEmpty)
                    {
                        return y.IsEmpty ? 0 : -1;
                    }

                    if (y.IsEmpty)
                    {
                        return 1;
                    }

                    // Seals use the seal formula with the default owner id 0, so a seal whose
                    // SealKingdom is 0 gets the kingdom bonus in this ranking.
                    int sx = x.EquipmentInfo.Type == ClothesInfo.SEAL ? SealStrength(x) : EquipmentStrength(x);
                    int sy = y.EquipmentInfo.Type == ClothesInfo.SEAL ? SealStrength(y) : EquipmentStrength(y);
                    if (sx == sy)
                    {
                        if (x.Quality == y.Quality)
                        {
                            if (x.Star == y.Star)
                            {
                                if (x.Level == y.Level)
                                {
                                    return x.EquipmentInfo.Name.CompareTo(y.EquipmentInfo.Name);
                                }
                                return y.Level.CompareTo(x.Level);
                            }
                            return y.Star.CompareTo(x.Star);
                        }
                        return y.Quality.CompareTo(x.Quality);
                    }
                    return sy.CompareTo(sx);
                });
                break;
            case EQUIP_FILTER_ATT_INT:
                listEquipments.Sort(delegate(Equipment x, Equipment y)
                {
                    if (x.IsEmpty)
                    {
                        return y.IsEmpty ? 0 : -1;
                    }

                    if (y.IsEmpty)
                    {
                        return 1;
                    }

                    int sx = x.EquipmentInfo.Type == ClothesInfo.SEAL ? SealIntelligence(x) : EquipmentIntelligence(x);
                    int sy = y.EquipmentInfo.Type == ClothesInfo.SEAL ? SealIntelligence(y) : EquipmentIntelligence(y);
                    if (sx == sy)
                    {
                        if (x.Quality == y.Quality)
                        {
                            if (x.Star == y.Star)
                            {
                                if (x.Level == y.Level)
                                {
                                    return x.EquipmentInfo.Name.CompareTo(y.EquipmentInfo.Name);
                                }
                                return y.Level.CompareTo(x.Level);
                            }
                            return y.Star.CompareTo(x.Star);
                        }
                        return y.Quality.CompareTo(x.Quality);
                    }
                    return sy.CompareTo(sx);
                });
                break;
            case EQUIP_FILTER_ATT_AGI:
                listEquipments.Sort(delegate(Equipment x, Equipment y)
                {
                    if (x.IsEmpty)
                    {
                        return y.IsEmpty ? 0 : -1;
                    }

                    if (y.IsEmpty)
                    {
                        return 1;
                    }

                    int sx = x.EquipmentInfo.Type == ClothesInfo.SEAL ? SealAgility(x) : EquipmentAgility(x);
                    int sy = y.EquipmentInfo.Type == ClothesInfo.SEAL ? SealAgility(y) : EquipmentAgility(y);
                    if (sx == sy)
                    {
                        if (x.Quality == y.Quality)
                        {
                            if (x.Star == y.Star)
                            {
                                if (x.Level == y.Level)
                                {
                                    return x.EquipmentInfo.Name.CompareTo(y.EquipmentInfo.Name);
                                }
                                return y.Level.CompareTo(x.Level);
                            }
                            return y.Star.CompareTo(x.Star);
                        }
                        return y.Quality.CompareTo(x.Quality);
                    }
                    return sy.CompareTo(sx);
                });
                break;
            case EQUIP_FILTER_ATT_SOLDIERS:
                listEquipments.Sort(delegate(Equipment x, Equipment y)
                {
                    if (x.IsEmpty)
                    {
                        return y.IsEmpty ? 0 : -1;
                    }

                    if (y.IsEmpty)
                    {
                        return 1;
                    }

                    int sx = x.EquipmentInfo.Type == ClothesInfo.SEAL ? SealSoldiers(x) : EquipmentSoldiers(x);
                    int sy = y.EquipmentInfo.Type == ClothesInfo.SEAL ? SealSoldiers(y) : EquipmentSoldiers(y);
                    if (sx == sy)
                    {
                        if (x.Quality == y.Quality)
                        {
                            if (x.Star == y.Star)
                            {
                                if (x.Level == y.Level)
                                {
                                    return x.EquipmentInfo.Name.CompareTo(y.EquipmentInfo.Name);
                                }
                                return y.Level.CompareTo(x.Level);
                            }
                            return y.Star.CompareTo(x.Star);
                        }
                        return y.Quality.CompareTo(x.Quality);
                    }
                    return sy.CompareTo(sx);
                });
                break;
        }
    }

    /// <summary>
    /// Star record for a piece, through the id rule in GetEquipmentStarId.
    /// </summary>
    public static ClothesStarInfo GetEquipStarInfo(Equipment equipment)
    {
      
        int equipStarId = GetEquipmentStarId(equipment);
        return ClothesStarInfo.mapInfo[equipStarId];
    }

    public static ClothesStarInfo GetEquipStarInfo(ClothesInfo EquipmentInfo, int Star)
    {
        int equipStarId = GetEquipmentStarId(EquipmentInfo, Star);
        return ClothesStarInfo.mapInfo[equipStarId];
    }

    private static int GetEquipmentStarId(Equipment equipment)
    {

        return GetEquipmentStarId(equipment.EquipmentInfo, equipment.Star);
    }

    /// <summary>
    /// Non-seal kinds each own six consecutive star ids: kind 3 at star 2 is (3 - 1) * 6 + 2 = 14.
    /// Seals sit after the first 48 ids and ignore Star: kind 9 is 48 and kind 10 is 49.
    /// </summary>
    private static int GetEquipmentStarId(ClothesInfo EquipmentInfo, int Star)
    {
        if (EquipmentInfo.Type != ClothesInfo.SEAL)
        {
            return (EquipmentInfo.Kind - 1) * 6 + Star;
        }
        return (8 * 6) + (EquipmentInfo.Kind - 9);
    }

    public static int EquipmentStrength(Equipment equipment)
    {
        ClothesStarInfo sInfo = GetEquipStarInfo(equipment);
        QualityInfo qualityInfo = QualityInfo.mapInfo[equipment.Quality];
        return EquipmentStrength(equipment.EquipmentInfo, sInfo, equipment.Level, qualityInfo);
    }

    public static int EquipmentIntelligence(Equipment equipment)
    {
        ClothesStarInfo sInfo = GetEquipStarInfo(equipment);
        QualityInfo qualityInfo = QualityInfo.mapInfo[equipment.Quality];
        return EquipmentIntelligence(equipment.EquipmentInfo, sInfo, equipment.Level, qualityInfo);
    }

    public static int EquipmentAgility(Equipment equipment)
    {
        ClothesStarInfo sInfo = GetEquipStarInfo(equipment);
        QualityInfo qualityInfo = QualityInfo.mapInfo[equipment.Quality];
        return EquipmentAgility(equipment.EquipmentInfo, sInfo, equipment.Level, qualityInfo);
    }

    public static int EquipmentSoldiers(Equipment equipment)
    {
        ClothesStarInfo sInfo = GetEquipStarInfo(equipment);
        QualityInfo qualityInfo = QualityInfo.mapInfo[equipment.Quality];
        return EquipmentSoldiers(equipment.EquipmentInfo, sInfo, equipment.Level, qualityInfo);
    }

    public static int EquipmentStrength(ClothesInfo equipInfo, ClothesStarInfo devInfo, int level, QualityInfo qualityInfo)
    {
        return EquipmentAttribute(equipInfo.Strength, devInfo.DevPoint, level, qualityInfo.Bonus);
    }

    public static int EquipmentIntelligence(ClothesInfo equipInfo, ClothesStarInfo devInfo, int level, QualityInfo qualityInfo)
    {
        return EquipmentAttribute(equipInfo.Intelligence, devInfo.DevPoint, level, qualityInfo.Bonus);
    }

    public static int EquipmentAgility(ClothesInfo equipInfo, ClothesStarInfo devInfo, int level, QualityInfo qualityInfo)
    {
        return EquipmentAttribute(equipInfo.Agility, devInfo.DevPoint, level, qualityInfo.Bonus);
    }

    public static int EquipmentSoldiers(ClothesInfo equipInfo, ClothesStarInfo devInfo, int level, QualityInfo qualityInfo)
    {
        return EquipmentAttribute(equipInfo.Soldiers, devInfo.DevPoint, level, qualityInfo.Bonus);
    }

    /// <summary>
    /// A zero base stays 0 whatever the level or quality. Otherwise base + growth * (level - 1) +
    /// quality bonus, truncated: base 20, growth 1.5, level 11 and bonus 5 give 40.
    /// </summary>
    public static int EquipmentAttribute(int baseVal, float devVal, int level, int bonusVal)
    {
        if (baseVal == 0)
        {
            return 0;
        }
        return (int)(baseVal + devVal * (level - 1) + bonusVal);
    }

    /// <summary>
    /// The seal overloads use enchant record 0 and apply the kingdom bonus when the seal's kingdom
    /// equals ownerKingdomId.
    /// </summary>
    public static int SealStrength(Equipment equipment, int ownerKingdomId = 0)
    {
        ClothesStarInfo sInfo = GetEquipStarInfo(equipment);
        SealEnchantInfo enchantInfo = SealEnchantInfo.mapInfo[0];
        SealQualityInfo qualityInfo = SealQualityInfo.mapInfo[equipment.Quality];
        return SealStrength(equipment.EquipmentInfo, sInfo, 
            enchantInfo, equipment.Level, qualityInfo,
            equipment.SealKingdom == ownerKingdomId);
    }

    public static int SealIntelligence(Equipment equipment, int ownerKingdomId = 0)
    {
        ClothesStarInfo sInfo = GetEquipStarInfo(equipment);
        SealEnchantInfo enchantInfo = SealEnchantInfo.mapInfo[0];
        SealQualityInfo qualityInfo = SealQualityInfo.mapInfo[equipment.Quality];
        return SealIntelligence(equipment.EquipmentInfo, sInfo,
            enchantInfo, equipment.Level, qualityInfo,
            equipment.SealKingdom == ownerKingdomId);
    }

    public static int SealAgility(Equipment equipment, int ownerKingdomId = 0)
    {
        ClothesStarInfo sInfo = GetEquipStarInfo(equipment);
        SealEnchantInfo enchantInfo = SealEnchantInfo.mapInfo[0];
        SealQualityInfo qualityInfo = SealQualityInfo.mapInfo[equipment.Quality];
        return SealAgility(equipment.EquipmentInfo, sInfo,
            enchantInfo, equipment.Level, qualityInfo,
            equipment.SealKingdom == ownerKingdomId);
    }

    public static int SealSoldiers(Equipment equipment, int ownerKingdomId = 0)
    {
        ClothesStarInfo sInfo = GetEquipStarInfo(equipment);
        SealEnchantInfo enchantInfo = SealEnchantInfo.mapInfo[0];
        SealQualityInfo qualityInfo = SealQualityInfo.mapInfo[equipment.Quality];
        return SealSoldiers(equipment.EquipmentInfo, sInfo,
            enchantInfo, equipment.Level, qualityInfo,
            equipment.SealKingdom == ownerKingdomId);
    }

    public static int SealStrength(ClothesInfo equipInfo, ClothesStarInfo devInfo,
        SealEnchantInfo enchantInfo, int level, SealQualityInfo qualityInfo, bool activeKingdomBonus)
    {
        return SealAttribute(equipInfo.Strength, devInfo.DevPoint, enchantInfo.BonusPercent, level, qualityInfo.Bonus, activeKingdomBonus);
    }

    public static int SealIntelligence(ClothesInfo equipInfo, ClothesStarInfo devInfo,
        SealEnchantInfo enchantInfo, int level, SealQualityInfo qualityInfo, bool activeKingdomBonus)
    {
        return SealAttribute(equipInfo.Intelligence, devInfo.DevPoint, enchantInfo.BonusPercent, level, qualityInfo.Bonus, activeKingdomBonus);
    }

    public static int SealAgility(ClothesInfo equipInfo, ClothesStarInfo devInfo,
        SealEnchantInfo enchantInfo, int level, SealQualityInfo qualityInfo, bool activeKingdomBonus)
    {
        return SealAttribute(equipInfo.Agility, devInfo.DevPoint, enchantInfo.BonusPercent, level, qualityInfo.Bonus, activeKingdomBonus);
    }

    public static int SealSoldiers(ClothesInfo equipInfo, ClothesStarInfo devInfo,
        SealEnchantInfo enchantInfo, int level, SealQualityInfo qualityInfo, bool activeKingdomBonus)
    {
        // Soldiers take the quality record's SoldierBonus; the other three stats take Bonus.
        return SealAttribute(equipInfo.Soldiers, devInfo.DevPoint, enchantInfo.BonusPercent, level, qualityInfo.SoldierBonus, activeKingdomBonus);
    }

    /// <summary>
    /// Like EquipmentAttribute, then two round-ups: 10 percent for a matching kingdom, then the
    /// enchant percent on the raised value. Example: 40 becomes 44, and a 25 percent enchant adds
    /// ceil(11) = 11 for 55.
    /// </summary>
    public static int SealAttribute(int baseVal, float devVal, int bonusPercent, int level, int bonusVal, bool activeKingdomBonus)
    {
        if (baseVal == 0)
        {
            return 0;
        }
        int val = (int)(baseVal + devVal * (level - 1) + bonusVal);
        if (activeKingdomBonus)
        {
            val += Mathf.CeilToInt(val * 10 / 100f);
        }
        int percent = Mathf.CeilToInt(val * bonusPercent / 100f);
        return val + percent;
    }

    /// <summary>
    /// Rewards from breaking a piece: gold by level, HacThach by star, four quantities from the
    /// quality record's SellItemQuantity at indexes 0-3, TinhSa by effect level, and 4 of the last
    /// item only when a special effect is present.
    /// </summary>
    public static int EquipmentBreakGiftGold(Equipment equipment)
    {
        ClothesLevelInfo lInfo = ClothesLevelInfo.mapInfo[equipment.Level];
        return lInfo.SellGold;
    }

    public static int EquipmentBreakGiftHacThach(Equipment equipment)
    {
        ClothesStarInfo sInfo = GetEquipStarInfo(equipment);
        return sInfo.SellHachThach;
    }

    public static int EquipmentBreakGiftLucThiet(QualityInfo qualityInfo)
    {
        return qualityInfo.SellItemQuantity[0];
    }

    public static int EquipmentBreakGiftHoangThiet(QualityInfo qualityInfo)
    {
        return qualityInfo.SellItemQuantity[1];
    }

    public static int EquipmentBreakGiftXichThiet(QualityInfo qualityInfo)
    {
        return qualityInfo.SellItemQuantity[2];
    }

    public static int EquipmentBreakGiftTuThiet(QualityInfo qualityInfo)
    {
        return qualityInfo.SellItemQuantity[3];
    }

    public static int EquipmentBreakGiftTinhhSa(Equipment equipment)
    {
        return DacCheLevelInfo.mapInfo[equipment.PerLevel].ReceiveTinhSa;
    }

    public static int EquipmentBreakGiftDacCheNgan(Equipment equipment)
    {
        if (equipment.PerEffectId == 0)
        {
            return 0;
        }
        return 4;
    }

    /// <summary>
    /// Treats paired skill ids as the same skill, each pair matched in both directions; any id
    /// outside the pairs matches only itself. SKILL_TYPE and HERO_SKILL values are compared as
    /// plain ints.
    /// </summary>
    public static bool IsSameSkill(int skillA, int skillB)
    {
        if (skillA == (int)SKILL_TYPE.SKILLTYPE_ATT || skillA == (int)SKILL_TYPE.SKILLTYPE_STR)
        {
            return (skillB == (int)SKILL_TYPE.SKILLTYPE_ATT || skillB == (int)SKILL_TYPE.SKILLTYPE_STR);
        }
        else if (skillA == (int)SKILL_TYPE.SKILLTYPE_ARCHER || skillA == (int)SKILL_TYPE.SKILLTYPE_INT)
        {
            return (skillB == (int)SKILL_TYPE.SKILLTYPE_ARCHER || skillB == (int)SKILL_TYPE.SKILLTYPE_INT);
        }
        else if (skillA == (int)SKILL_TYPE.SKILLTYPE_RIDER || skillA == (int)SKILL_TYPE.SKILLTYPE_AGI)
        {
            return (skillB == (int)SKILL_TYPE.SKILLTYPE_RIDER || skillB == (int)SKILL_TYPE.SKILLTYPE_AGI);
        }
        else if (skillA == (int)SKILL_TYPE.SKILLTYPE_ELEPHENT || skillA == (int)SKILL_TYPE.SKILLTYPE_SOLDIERS)
        {
            return (skillB == (int)SKILL_TYPE.SKILLTYPE_ELEPHENT || skillB == (int)SKILL_TYPE.SKILLTYPE_SOLDIERS);
        }
        else if (skillA == (int)SKILL_TYPE.SKILLTYPE_KNIGHT || skillA == (int)SKILL_TYPE.SKILLTYPE_SHIP)
        {
            return (skillB == (int)SKILL_TYPE.SKILLTYPE_KNIGHT || skillB == (int)SKILL_TYPE.SKILLTYPE_SHIP);
        }
        else if (skillA == (int)SKILL_TYPE.SKILLTYPE_RES_SOLDIERS || skillA == (int)SKILL_TYPE.SKILLTYPE_RES_SOLDIERS_PLUS)
        {
            return (skillB == (int)SKILL_TYPE.SKILLTYPE_RES_SOLDIERS || skillB == (int)SKILL_TYPE.SKILLTYPE_RES_SOLDIERS_PLUS);
        }
        else if (skillA == (int)HERO_SKILL.ANALYZE || skillA == (int)HERO_SKILL.FACELESS_MAN)
        {
            return (skillB == (int)HERO_SKILL.ANALYZE || skillB == (int)HERO_SKILL.FACELESS_MAN);
        }
        return skillA == skillB;
    }
#endregion

#region Item

    /// <summary>
    /// Picks inventory pieces for each empty slot of the hero and adds them to equipments; it does
    /// not equip or remove anything. A sample piece sets the preferred kind: the best inventory
    /// piece when the hero wears nothing, otherwise the best worn piece. Each slot filters by its
    /// own type, so one piece cannot be picked for two slots.
    /// </summary>
    public static void FastHeroEquip(HeroModel hero, InventoryModel inventory, List<Equipment> equipments)
    {
        Equipment sample = null;
        if (hero.IsNoEquipment())
        {

            if (inventory.Equipments.Dictionary.Count > 0)
            {
                List<Equipment> allEquips = new List<Equipment>(inventory.Equipments.Dictionary.Values);
                if (allEquips.Count > 0)
                {
                    SortEquipmentsValue(allEquips, null);
                    sample = allEquips[0];
                }
            }
        }
        else
        {
            // The seal is not among the worn pieces considered for the sample.
            List<Equipment> sampleEquips = new List<Equipment>();
            if (hero.Helmet != null && !hero.Helmet.IsEmpty)
            {
                sampleEquips.Add(hero.Helmet);
            }
            if (hero.Armor != null && !hero.Armor.IsEmpty)
            {
                sampleEquips.Add(hero.Armor);
            }
            if (hero.Gloves != null && !hero.Gloves.IsEmpty)
            {
                sampleEquips.Add(hero.Gloves);
            }
            if (hero.Weapon != null && !hero.Weapon.IsEmpty)
            {
                sampleEquips.Add(hero.Weapon);
            }
            if (hero.Boots != null && !hero.Boots.IsEmpty)
            {
                sampleEquips.Add(hero.Boots);
            }
            if (hero.Riding != null && !hero.Riding.IsEmpty)
            {
                sampleEquips.Add(hero.Riding);
            }
            if (sampleEquips.Count > 0)
            {
                SortEquipmentsValue(sampleEquips, null);
                sample = sampleEquips[0];
            }
        }

        // With no sample there is nothing to rank by kind, so no suggestions are made.
        if (sample != null)
        {
            Equipment equip;

            equip = FastHeroEquipType(hero.Helmet, ClothesInfo.HELMET, inventory, sample);
            if (equip != null) equipments.Add(equip);

            equip = FastHeroEquipType(hero.Armor, ClothesInfo.ARMOR, inventory, sample);
            if (equip != null) equipments.Add(equip);

            equip = FastHeroEquipType(hero.Gloves, ClothesInfo.GLOVES, inventory, sample);
            if (equip != null) equipments.Add(equip);

            equip = FastHeroEquipType(hero.Weapon, ClothesInfo.WEAPON, inventory, sample);
            if (equip != null) equipments.Add(equip);

            equip = FastHeroEquipType(hero.Boots, ClothesInfo.BOOTS, inventory, sample);
            if (equip != null) equipments.Add(equip);

            equip = FastHeroEquipType(hero.Riding, ClothesInfo.RIDING, inventory, sample);
            if (equip != null) equipments.Add(equip);
        }
    }

    /// <summary>
    /// Returns the best inventory piece of the slot's type, or null when the slot is already filled
    /// or no piece of that type exists.
    /// </summary>
    private static Equipment FastHeroEquipType(Equipment equipmentSlot, int equipmentType, InventoryModel inventory, Equipment sample)
    {
        if (equipmentSlot == null || equipmentSlot.IsEmpty)
        {
            List<Equipment> allEquips = new List<Equipment>(inventory.Equipments.Dictionary.Values);
            FilterEquipmentsType(equipmentType, allEquips);
            if (allEquips.Count > 0)
            {
                SortEquipmentsValue(allEquips, sample);
                return allEquips[0];
            }
        }
        return null;
    }

    private static void FilterEquipmentsType(int type, List<Equipment> equips)
    {
        equips.RemoveAll(x => x.EquipmentType != type);
    }

    /// <summary>
    /// Pieces of the sample's kind come first, then higher quality, higher level and higher total
    /// gem level. A null sample skips the kind rule.
    /// </summary>
    private static void SortEquipmentsValue(List<Equipment> allEquips, Equipment sample)
    {
        allEquips.Sort(delegate(Equipment x, Equipment y)
        {
            if(sample != null && (x.EquipmentInfo.Kind == sample.EquipmentInfo.Kind) && (y.EquipmentInfo.Kind != sample.EquipmentInfo.Kind))
                return -1;
            if(sample != null && (y.EquipmentInfo.Kind == sample.EquipmentInfo.Kind) && (x.EquipmentInfo.Kind != sample.EquipmentInfo.Kind))
                return 1;
            if (x.Quality == y.Quality)
            {
                if (x.Level == y.Level)
                {
                    int valX = EquipGemValue(x);
                    int valY = EquipGemValue(y);
                    return valY.CompareTo(valX);
                }
                return y.Level.CompareTo(x.Level);
            }
            return y.Quality.CompareTo(x.Quality);
        });
    }

    /// <summary>
    /// Sum of the Lv of each socketed gem; slots with id 0 or less add nothing.
    /// </summary>
    private static int EquipGemValue(Equipment equipment)
    {
        int lv = 0;
        if (equipment.Geme1 > 0) lv += GemInfo.mapInfo[equipment.Geme1].Lv;
        if (equipment.Geme2 > 0) lv += GemInfo.mapInfo[equipment.Geme2].Lv;
        if (equipment.Geme3 > 0) lv += GemInfo.mapInfo[equipment.Geme3].Lv;
        return lv;
    }
#endregion
}
