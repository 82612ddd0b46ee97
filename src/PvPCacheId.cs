/// <summary>
/// Three integer codes, 1 to 3, named as PvP cache entries.
/// </summary>
public class PvPCacheId
{
	public const int PVPC_Win_Defend = 1;
	public const int PVPC_Daily_Win_Def_1 = 2;
	public const int PVPC_Daily_Win_Def_2 = 3;

}
