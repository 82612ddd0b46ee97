/*
Terrain
*/
public class TerrainId
{
	/// <summary>
	/// Each _Lmc id is its base id plus 7, for example Song is 2 and Song_Lmc is 9. Tong_Hop takes
	/// 7, between the two groups.
	/// </summary>
	public const int Doi_Nui = 1;
	public const int Song = 2;
	public const int Bai_Lay = 3;
	public const int Rung = 4;
	public const int Dat_Bang = 5;
	public const int Lau_Say = 6;
	public const int Tong_Hop = 7;
	public const int Doi_Nui_Lmc = 8;
	public const int Song_Lmc = 9;
	public const int Bai_Lay_Lmc = 10;
	public const int Rung_Lmc = 11;
	public const int Dat_Bang_Lmc = 12;
	public const int Lau_Say_Lmc = 13;
}
