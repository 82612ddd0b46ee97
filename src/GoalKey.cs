/// <summary>
/// Goal kinds as int constants numbered 1 to 21, with no gaps or repeats. Zero matches none of
/// them, so a zero-initialised field holds no goal. Values are compiled into each caller, so
/// renumbering needs those callers rebuilt.
/// </summary>
public class GoalKey
{
	public const int Goal_Infantry = 1;
	public const int Goal_Carvalry = 2;
	public const int Goal_Archers = 3;
	public const int Goal_FlaiElephant = 4;
	public const int Goal_Navy = 5;
	public const int Goal_Gold = 6;
	public const int Goal_Food = 7;
	public const int Goal_Bow = 8;
	public const int Goal_Shield = 9;
	public const int Goal_Horse = 10;
	public const int Goal_Elephant = 11;
	public const int Goal_Ship = 12;
	public const int Goal_PvP_Att_Win = 13;
	public const int Goal_PvP_Def_Win = 14;
	public const int Goal_Place_Gems = 15;
	public const int Goal_Enhance_Item = 16;
	public const int Goal_Unlock_Item_Socket = 17;
	public const int Goal_Promote_Item = 18;
	public const int Goal_Spend_Gold_LevelUp_Item = 19;
	public const int Goal_Market_Sell = 20;
	public const int Goal_Market_Buy = 21;
}
