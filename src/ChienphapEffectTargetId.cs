/*
 * Effect target codes: 0 for none, then self, allies, enemy and enemies as 1 to 4.
 */
using UnityEngine;
using System.Net.Sockets;

public class ChienphapEffectTargetId
{
    public const int EFFECT_TARGET_NONE = 0;
    public const int EFFECT_TARGET_SELF = 1;
    public const int EFFECT_TARGET_ALLIES = 2;
    public const int EFFECT_TARGET_ENEMY = 3;
    public const int EFFECT_TARGET_ENEMIES = 4;
}
