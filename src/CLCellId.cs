/*
 * Numbers 57 cells as three rows, A, B and C, of 19 cells each, with zero-based ids running in one
 * continuous sequence across the rows.
 */
using UnityEngine;
using System.Net.Sockets;

public class CLCellId
{
    /// <summary>
    /// Ids start at 0, not 1, so a cell's id is rowIndex * 19 + (number - 1); e.g. CL_A_19 is 0 *
    /// 19 + 18 = 18.
    /// </summary>
    public const int CL_A_1 = 0;
    public const int CL_A_2 = 1;
    public const int CL_A_3 = 2;
    public const int CL_A_4 = 3;
    public const int CL_A_5 = 4;
    public const int CL_A_6 = 5;
    public const int CL_A_7 = 6;
    public const int CL_A_8 = 7;
    public const int CL_A_9 = 8;
    public const int CL_A_10 = 9;
    public const int CL_A_11 = 10;
    public const int CL_A_12 = 11;
    public const int CL_A_13 = 12;
    public const int CL_A_14 = 13;
    public const int CL_A_15 = 14;
    public const int CL_A_16 = 15;
    public const int CL_A_17 = 16;
    public const int CL_A_18 = 17;
    public const int CL_A_19 = 18;
    /// <summary>
    /// Row B starts at 19: CL_B_3 is 1 * 19 + 2 = 21.
    /// </summary>
    public const int CL_B_1 = 19;
    public const int CL_B_2 = 20;
    public const int CL_B_3 = 21;
    public const int CL_B_4 = 22;
    public const int CL_B_5 = 23;
    public const int CL_B_6 = 24;
    public const int CL_B_7 = 25;
    public const int CL_B_8 = 26;
    public const int CL_B_9 = 27;
    public const int CL_B_10 = 28;
    public const int CL_B_11 = 29;
    public const int CL_B_12 = 30;
    public const int CL_B_13 = 31;
    public const int CL_B_14 = 32;
    public const int CL_B_15 = 33;
    public const int CL_B_16 = 34;
    public const int CL_B_17 = 35;
    public const int CL_B_18 = 36;
    public const int CL_B_19 = 37;
    /// <summary>
    /// Row C starts at 38, and its last cell CL_C_19 is 2 * 19 + 18 = 56, the highest id in the
    /// set.
    /// </summary>
    public const int CL_C_1 = 38;
    public const int CL_C_2 = 39;
    public const int CL_C_3 = 40;
    public const int CL_C_4 = 41;
    public const int CL_C_5 = 42;
    public const int CL_C_6 = 43;
    public const int CL_C_7 = 44;
    public const int CL_C_8 = 45;
    public const int CL_C_9 = 46;
    public const int CL_C_10 = 47;
    public const int CL_C_11 = 48;
    public const int CL_C_12 = 49;
    public const int CL_C_13 = 50;
    public const int CL_C_14 = 51;
    public const int CL_C_15 = 52;
    public const int CL_C_16 = 53;
    public const int CL_C_17 = 54;
    public const int CL_C_18 = 55;
    public const int CL_C_19 = 56;
}
