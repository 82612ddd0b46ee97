/*
 * Holds fifteen shop entry codes, 1 to 15, each distinct.
 */
using UnityEngine;

public class LMShopId
{
	public const int LM_Shop_Turn = 1;
	public const int LM_Shop_Cooldown = 2;
	public const int LM_Shop_Dac_Che_Ngan = 3;
	public const int LM_Shop_Vip_8H = 4;
	public const int LM_Shop_Trieu_Hoi_Lenh = 5;
	public const int LM_Shop_Gem_Lv5 = 6;
	public const int LM_Shop_Tinh_Sa = 7;
	/// <summary>
	/// Codes 8 through 15 form a run of Lv_5 entries that differ only in the first part of their
	/// names.
	/// </summary>
	public const int LM_Shop_Hong_Ngoc_Lv_5 = 8;
	public const int LM_Shop_Lam_Ngoc_Lv_5 = 9;
	public const int LM_Shop_Luc_Bao_Lv_5 = 10;
	public const int LM_Shop_Ma_Nao_Lv_5 = 11;
	public const int LM_Shop_Khong_Tuoc_Lv_5 = 12;
	public const int LM_Shop_Mat_Meo_Lv_5 = 13;
	public const int LM_Shop_Cam_Thach_Lv_5 = 14;
	public const int LM_Shop_Luu_Ly_Lv_5 = 15;
}
