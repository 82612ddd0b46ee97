/// <summary>
/// Integer codes 1 to 12 for maps. Codes 6 through 12 share the Map_Lmc_ prefix, and the first five
/// do not.
/// </summary>
public class MapId
{
	public const int Map_Hoa_Lu = 1;
	public const int Map_Hoi_Ho = 2;
	public const int Map_Do_Dong_Giang = 3;
	public const int Map_Tay_Phu_Liet = 4;
	public const int Map_Te_Giang = 5;
	public const int Map_Lmc_Doi_Nui = 6;
	public const int Map_Lmc_Song = 7;
	public const int Map_Lmc_Bai_Lay = 8;
	public const int Map_Lmc_Rung = 9;
	public const int Map_Lmc_Dat_Bang = 10;
	public const int Map_Lmc_Lau_Say = 11;
	public const int Map_Lmc_Tong_Hop = 12;

}
