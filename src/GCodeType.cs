/// <summary>
/// Code kinds as int constants numbered 1 to 19, with no gaps or repeats; 0 matches none of them.
/// Being const, each value is compiled into the code that uses it, so callers must be rebuilt if
/// one changes.
/// </summary>
public class GCodeType
{
	public const int NewBie_Code = 1;
	public const int OB_Code = 2;
	public const int TriAn_Code = 3;
	public const int Gioi_Thieu_Tuong_Code = 4;
	public const int Fanpage_2016_12_05 = 5;
	public const int PRIVATE_NOEL_2016 = 6;
	public const int PUBLIC_NOEL_2016 = 7;
	public const int PUBLUC_LUNAR_NEW_YEAR_2017 = 8;
	public const int PUBLUC_LOC_XUAN_2017 = 9;
	public const int CODE_FANPAGE = 10;
	public const int CODE_SU_DO = 11;
	public const int CODE_30_04_2017 = 12;
	public const int CODE_5_STAR = 13;
	public const int PUBLIC_CODE_2_9 = 14;
	public const int PUBLIC_SN_1TUOI = 15;
	public const int PUBLIC_COLOA = 16;
	public const int PUBLIC_NOEL_2017 = 17;
	public const int PUBLIC_U23_VODICH = 18;
	public const int CODE_30_04_2018 = 19;
}
