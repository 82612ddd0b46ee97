/*
 * Defines integer codes 1 to 14 for bonus kinds: profit boosts for residents, farms, workshops,
 * training groups and troop gear, army damage and HP, and reductions of barrack, construction and
 * research times.
 */
using UnityEngine;
using System.Net.Sockets;

public class BonusId
{
    public const int BONUS_RESIDENT_PROFIT = 1;
    public const int BONUS_FARM_PROFIT = 2;
    public const int BONUS_WORKSHOP_PROFIT = 3;
    public const int BONUS_TRAININGGROUP_PROFIT = 4;
    public const int BONUS_ARMY_DMG = 5;
    public const int BONUS_ARMY_HP = 6;
    public const int BONUS_REDUCE_BARRACK_COOLDOWN = 7;
    public const int BONUS_REDUCE_CONSTRUCT_COOLDOWN = 8;
    public const int BONUS_REDUCE_RESEARCH_TIME = 9;
    public const int BONUS_HORSE_PROFIT = 10;
    public const int BONUS_ELEPHANT_PROFIT = 11;
    public const int BONUS_SHIP_PROFIT = 12;
    public const int BONUS_SHIELD_PROFIT = 13;
    public const int BONUS_BOW_PROFIT = 14;
}
