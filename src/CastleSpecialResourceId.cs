/*
 * Special resource codes 1 to 8: food, gold, population, then shield, bow, horse, elephant and
 * ship.
 */
using UnityEngine;
using System.Net.Sockets;

public class CastleSpecialResourceId
{
    public const int RESOURCE_FOOD = 1;
    public const int RESOURCE_GOLD = 2;
    public const int RESOURCE_POP = 3;
    public const int RESOURCE_SHIELD = 4;
    public const int RESOURCE_BOW = 5;
    public const int RESOURCE_HORSE = 6;
    public const int RESOURCE_ELEPHANT = 7;
    public const int RESOURCE_SHIP = 8;
}
