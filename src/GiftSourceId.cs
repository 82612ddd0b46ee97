/// <summary>
/// Source ids held as compile-time constants, so each use compiles the number in directly. Values
/// run from 1 to 63 and each is distinct, but 3 is not assigned. The 62 members are therefore one
/// fewer than the highest value, and the set cannot be treated as a dense range for array indexing
/// or for loops from 1 to the count. No constant is 0, so a default-initialised int matches no
/// source. Source_Gift_Code is 14.
/// </summary>
public class GiftSourceId
{
	public const int Source_System = 1;
	public const int Source_Quest = 2;
	public const int Source_Recruit = 4;
	public const int Source_Full_Stock = 5;
	public const int Source_Vip = 6;
	public const int Source_Expired_Market = 7;
	public const int Source_Shop = 8;
	public const int Source_Buy_From_Market = 9;
	public const int Source_Sell_From_Market = 10;
	public const int Source_Online = 11;
	public const int Source_Login = 12;
	public const int Source_Tutorial = 13;
	public const int Source_Gift_Code = 14;
	public const int Source_Purchase_1 = 15;
	public const int Source_AHHT = 16;
	public const int Source_HTTT = 17;
	public const int Source_KSTL = 18;
	public const int Source_QTN = 19;
	public const int Source_QCD = 20;
	public const int Source_DDT = 21;
	public const int Source_Free_Hero_Weekend = 22;
	public const int Source_Qua_Nap_Thang = 23;
	public const int Source_GM = 24;
	public const int Source_Qua_Nap_Ngay = 25;
	public const int Source_Trang_Bi_Hoang_Kim = 26;
	public const int Source_Jackpot = 27;
	public const int Source_BNHH = 28;
	public const int Source_Qua_Den_Bu = 29;
	public const int Source_Patrol = 30;
	public const int Source_Khuyen_Mai_Tet = 31;
	public const int Source_Li_Li_Tet = 32;
	public const int Source_Loc_Xuan = 33;
	public const int Source_Lmc_Win = 34;
	public const int Source_Lmc_Lose = 35;
	public const int Source_Student_Cash = 36;
	public const int Source_Teacher = 37;
	public const int Source_TDC_Win = 38;
	public const int Source_TDC_Lose = 39;
	public const int Source_SuKien3004 = 40;
	public const int Source_TDC_Top10 = 41;
	public const int Source_He_Soi_Dong = 42;
	public const int Source_Tai_ngo = 43;
	public const int Source_Loan_The_Anh_hung = 44;
	public const int Source_Summer = 45;
	public const int Source_KM_Seal = 46;
	public const int Source_Lucky_Warrior = 47;
	public const int Source_Lucky_Voter = 48;
	public const int Source_Champion = 49;
	public const int Source_Arena_Reward = 50;
	public const int Source_Arena_Voter = 51;
	public const int Source_Trung_Thu = 52;
	public const int Source_Nov_2017 = 53;
	public const int Source_CoLoa_Att = 54;
	public const int Source_CoLoa_Def = 55;
	public const int Source_Dec_2017 = 56;
	public const int Source_Jan_2018 = 57;
	public const int Source_Lunar_2018 = 58;
	public const int Source_March_2018 = 59;
	public const int Source_8_3_2018 = 60;
	public const int Source_Merge_Server = 61;
	public const int Source_Enchant_Seal = 62;
	public const int Source_Su_Kien_KM = 63;
}
