/*
 * Castle background codes 1 to 4: default, forest, mountain and water.
 */
using UnityEngine;
using System.Net.Sockets;

public class CastleBackgroundType
{
    public const int BG_DEFAULT = 1;
    public const int BG_FOREST = 2;
    public const int BG_MOUTAIN = 3;
    public const int BG_WATER = 4;
}
