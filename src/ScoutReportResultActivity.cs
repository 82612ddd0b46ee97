/// <summary>
/// Keys of a scout report's entries (JSON keys of ScoutReport.ScoutResult).
/// </summary>
public enum ScoutReportResultActivity {
    // Joined to ScoutProperty by the resource label each case prints (ResourceTypeInfo 4 gold, 3 food, text 393 camps, 33 horse, 32 elephant, 30 shield, 34 ship, 31 bow).
    RESOURCE_TYPE = ScoutProperty.SCOUT_GOLD,
    PEASANT_TYPE = ScoutProperty.SCOUT_FOOD,
    POPULARITY_TYPE = ScoutProperty.SCOUT_CAMP,
    SHIELD_TYPE = ScoutProperty.SCOUT_HORSE,
    BOW_TYPE = ScoutProperty.SCOUT_ELEPHANT,
    HORSE_TYPE = ScoutProperty.SCOUT_SHIELD,
    SHIP_TYPE = ScoutProperty.SCOUT_SHIP,
    ELEPHANT_TYPE = ScoutProperty.SCOUT_BOW,
    // The six hero levels of detail, in the order DataHelper.ScoutInfo lists them.
    ALL_HERO_CASTLE = ScoutProperty.SCOUT_HEROES_1,
    ALL_HERO_CASTLE_AND_LEVEL = ScoutProperty.SCOUT_HEROES_2,
    ALL_HERO_CASTLE_LEVEL_POSITION = ScoutProperty.SCOUT_HEROES_3,
    ALL_HERO_CASTLE_LEVEL_TROOPS = ScoutProperty.SCOUT_HEROES_4,
    ALL_HERO_CASTLE_LEVEL_TROOPS_SOLDIERPOWER = ScoutProperty.SCOUT_HEROES_5,
    ALL_HERO_CASTLE_LEVEL_TROOPS_TROOPPOWER = ScoutProperty.SCOUT_HEROES_6
}
