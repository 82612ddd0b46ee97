/*
 * Difficulty level codes from 1 (very easy) to 5 (very difficult).
 */
using UnityEngine;
using System.Net.Sockets;

public class CPDifficultId
{
    public const int Very_Easy = 1;
    public const int Easy = 2;
    public const int Normal = 3;
    public const int Difficult = 4;
    public const int Very_Difficult = 5;
}
