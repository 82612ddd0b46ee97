/*
 * Codes 1 to 7 for attack outcomes, split by win or loss, moving on or going home and whether
 * anything was killed, plus a no-combat and a combat state.
 */
using UnityEngine;
using System.Net.Sockets;

public class CLAttackStatus
{
    public const int CL_AS_WIN_MOVE_NO_KILL = 1;
    public const int CL_AS_WIN_MOVE_KILL = 2;
    public const int CL_AS_WIN_GOHOME_NO_KILL = 3;
    public const int CL_AS_WIN_GOHOME_KILL = 4;
    public const int CL_AS_LOSE_GOHOME = 5;
    public const int CL_MS_NO_COMBAT = 6;
    public const int CL_MS_COMBAT = 7;
}
