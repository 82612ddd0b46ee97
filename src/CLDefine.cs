/*
 * Shared integer codes 1 to 12 for owner side, lane (top, mid, bottom), cell kinds for each side
 * and three top-ranking lists; no two constants share a value.
 */
using UnityEngine;
using System.Net.Sockets;

public class CLDefine
{
    public const int CL_OWNER_DEF = 1;
    public const int CL_OWNER_ATT = 2;
    public const int CL_LANE_TOP = 3;
    public const int CL_LANE_MID = 4;
    public const int CL_LANE_BOTTOM = 5;
    public const int CL_CELL_ATT_DU_PHONG = 6;
    public const int CL_CELL_ATT_GHI_DIEM = 7;
    public const int CL_CELL_DEF_DU_PHONG = 8;
    public const int CL_CELL_DEF_GHI_DIEM = 9;
    public const int CL_TOP_ATTACK_GUILDS = 10;
    public const int CL_TOP_ATTACK_MEMBERS = 11;
    public const int CL_TOP_DEFEND_MEMBERS = 12;
}
