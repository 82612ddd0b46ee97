/*
 * Holds integer event identifiers as compile-time constants, numbered consecutively from 1 to 34
 * with no gaps or repeats, so each value matches exactly one event name. Because they are const,
 * the numbers are copied into any code that reads them when that code is compiled, so renumbering
 * requires rebuilding every user.
 */
using UnityEngine;

public class EventId
{
	/// <summary>
	/// Numbering starts at 1, so 0 matches no event here.
	/// </summary>
	public const int EVENT_NAP_TIEN_LAN_DAU = 1;
	public const int EVENT_ANH_HUNG_HOI_TUU = 2;
	public const int EVENT_HO_TRO_TAN_THU = 3;
	public const int EVENT_KHOI_SU_THUAN_LOI = 4;
	public const int EVENT_QUA_TIEU_NGOC = 5;
	public const int EVENT_VIP_REWARD = 6;

	public const int EVENT_QUA_CHIEN_DAU = 7;
	public const int EVENT_ONLINE_REWARD = 8;
	public const int EVENT_LOGIN_REWARD = 9;
	public const int EVENT_QUA_DIEM_DANH_TUAN = 10;
	public const int EVENT_FREE_HERO_WEEKEND = 11;
	public const int EVENT_QUA_NAP_THANG = 12;
	public const int EVENT_QUA_NAP_NGAY = 13;

	public const int EVENT_TRANG_BI_HOANG_KIM = 14;
	public const int EVENT_BAO_NGOC_HANG_NGAY = 15;
	public const int EVENT_KHUYEN_MAI_TET = 16;
	public const int EVENT_LI_XI_TET = 17;
	public const int EVENT_LOC_XUAN = 18;
	public const int EVENT_30_04 = 19;
	public const int EVENT_HE_SOI_DONG = 20;
	public const int EVENT_TAI_NGO = 21;
	public const int EVENT_LOAN_THE_ANH_HUNG = 22;
	public const int EVENT_SUMMBER_1 = 23;
	public const int EVENT_SEAL = 24;
	public const int EVENT_TRUNG_THU = 25;
	public const int EVENT_NOVEMBER_2017 = 26;
	public const int EVENT_DEC_2017 = 27;
	public const int EVENT_JAN_2018 = 28;
	public const int EVENT_LUNAR_NEW_YEAR_2018 = 29;
	public const int EVENT_TET_FLOWER_2018 = 30;
	public const int EVENT_MARCH_2018 = 31;
	public const int EVENT_8_3_2018 = 32;
	public const int EVENT_ENCHANT_SEAL = 33;
	/// <summary>
	/// This is the highest id, so a new event would take 35 to keep every value unique.
	/// </summary>
	public const int EVENT_SU_KIEN_KHUYEN_MAI = 34;
}
