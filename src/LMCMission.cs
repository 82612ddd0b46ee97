/*
 * Holds four mission codes, 0 to 3, with LMC_FREE as 0.
 */
using UnityEngine;

public class LMCMission
{
    public const int LMC_FREE = 0;
    public const int LMC_ATTACK = 1;
    public const int LMC_DEFEND = 2;
    public const int LMC_SKIP = 3;
}
