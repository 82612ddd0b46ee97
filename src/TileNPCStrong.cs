/*
 * Fixed strength values by level for normal tiles, small and big bosses, and separate TDC boss
 * tables.
 */
using UnityEngine;

public class TileNPCStrong
{ 
	//ぞ担锶トㄅ俱
	public const int Strong_Nomal_Lv_1 = 100;
	public const int Strong_Nomal_Lv_2 = 160;
	public const int Strong_Nomal_Lv_3 = 220;
	public const int Strong_Nomal_Lv_4 = 280;
	public const int Strong_Nomal_Lv_5 = 340;
	public const int Strong_Nomal_Lv_6 = 400;
	public const int Strong_Nomal_Lv_7 = 460;
	public const int Strong_Nomal_Lv_8 = 520;
	
	//CBoss锶トㄅ俱
	public const int Strong_Small_Boss_Lv_1 = 500;
	public const int Strong_Small_Boss_Lv_2 = 800;
	public const int Strong_Small_Boss_Lv_3 = 1100;
	public const int Strong_Small_Boss_Lv_4 = 1400;
	public const int Strong_Small_Boss_Lv_5 = 1700;
	public const int Strong_Small_Boss_Lv_6 = 2000;
	public const int Strong_Small_Boss_Lv_7 = 2300;
	public const int Strong_Small_Boss_Lv_8 = 2600;
	public const int Strong_Small_Boss_Lv_9 = 2900;
	public const int Strong_Small_Boss_Lv_10 = 3200;
	
	//LBoss锶トㄅ俱
	public const int Strong_Big_Boss_Lv_1 = 700;
	public const int Strong_Big_Boss_Lv_2 = 1000;
	public const int Strong_Big_Boss_Lv_3 = 1300;
	public const int Strong_Big_Boss_Lv_4 = 1600;
	public const int Strong_Big_Boss_Lv_5 = 1900;
	public const int Strong_Big_Boss_Lv_6 = 2200;
	public const int Strong_Big_Boss_Lv_7 = 2500;
	public const int Strong_Big_Boss_Lv_8 = 2800;
	public const int Strong_Big_Boss_Lv_9 = 3100;
	public const int Strong_Big_Boss_Lv_10 = 3400;
	
	//勇虏CBoss锶トㄅ俱
	public const int Str_TDC_Small_Boss_Lv_1 = 800;
	public const int Str_TDC_Small_Boss_Lv_2 = 1100;
	public const int Str_TDC_Small_Boss_Lv_3 = 1400;
	public const int Str_TDC_Small_Boss_Lv_4 = 1700;
	public const int Str_TDC_Small_Boss_Lv_5 = 2000;
	public const int Str_TDC_Small_Boss_Lv_6 = 2300;
	public const int Str_TDC_Small_Boss_Lv_7 = 2600;
	public const int Str_TDC_Small_Boss_Lv_8 = 2900;
	public const int Str_TDC_Small_Boss_Lv_9 = 3200;
	public const int Str_TDC_Small_Boss_Lv_10 = 3500;
	
	//勇虏LBoss锶トㄅ俱
	public const int Str_TDC_Big_Boss_Lv_1 = 1000;
	public const int Str_TDC_Big_Boss_Lv_2 = 1300;
	public const int Str_TDC_Big_Boss_Lv_3 = 1600;
	public const int Str_TDC_Big_Boss_Lv_4 = 1900;
	public const int Str_TDC_Big_Boss_Lv_5 = 2200;
	public const int Str_TDC_Big_Boss_Lv_6 = 2500;
	public const int Str_TDC_Big_Boss_Lv_7 = 2800;
	public const int Str_TDC_Big_Boss_Lv_8 = 3100;
	public const int Str_TDC_Big_Boss_Lv_9 = 3400;
	public const int Str_TDC_Big_Boss_Lv_10 = 3700;
	
	public TileNPCStrong(){}
};
