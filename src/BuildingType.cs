/*
 * Assigns integer codes 1 to 14 to building kinds, followed by alternate names that reuse those
 * same codes.
 */
using UnityEngine;
using System.Net.Sockets;

public class BuildingType
{
    public const int Headquarters = 1;
    public const int Farm = 2;
    public const int Workshop = 3;
    public const int President = 4;
    public const int TrainingGroup = 5;
    public const int Barracks = 6;
    public const int Lap = 7;
    public const int Warehouse = 8;
    public const int SpyCenter = 9;
    public const int ShieldFactory = 10;
    public const int BowFactory = 11;
    public const int ElephantFactory = 12;
    public const int HorseFactory = 13;
    public const int ShipFactory = 14;

    /// <summary>
    /// These aliases equal existing codes, e.g. Stable is 13 like HorseFactory, so a switch cannot
    /// list both as separate case labels, and comparing against either gives the same result.
    /// </summary>
    public const int GoldWorkshop = Workshop;
    public const int TrainingGround = TrainingGroup;
    public const int Barrack = Barracks;
    public const int Blacksmith = ShieldFactory;
    public const int ElephantConstruction = ElephantFactory;
    public const int Stable = HorseFactory;
    public const int Dockyard = ShipFactory;
}
