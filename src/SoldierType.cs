/*
Soldier's Type
*/
public class SoldierType
{
	/// <summary>
	/// Total takes 0, and the concrete types are numbered from 1 up to 7.
	/// </summary>
	public const int Total = 0;
	public const int Peasant = 1;
	public const int Infantry = 2;
	public const int Archers = 3;
	public const int FlailElephant = 4;
	public const int Cavalry = 5;
	public const int Navy = 6;
	public const int Quest_Quan_Loi_The = 7;
}
