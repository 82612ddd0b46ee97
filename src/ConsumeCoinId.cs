/// <summary>
/// Twelve CC_ entries numbered 1 to 12: eleven CC_Shop_ entries, then CC_Vote at 12. Names ending
/// in _1 and _2 sit on adjacent numbers.
/// </summary>
public class ConsumeCoinId
{
	public const int CC_Shop_An_Thach_1   =  1;
	public const int CC_Shop_An_Thach_2   =  2;
	public const int CC_Shop_Cuong_Hoa_Thach_1   =  3;
	public const int CC_Shop_Cuong_Hoa_Thach_2   =  4;
	public const int CC_Shop_Tinh_Thiet_1   =  5;
	public const int CC_Shop_Tinh_Thiet_2   =  6;
	public const int CC_Shop_Bua_Binh_An   =  7;
	public const int CC_Shop_Bach_Ho   =  8;
	public const int CC_Shop_Thanh_Long   =  9;
	public const int CC_Shop_Chu_Tuoc   =  10;
	public const int CC_Shop_Huyen_Vu   =  11;
	public const int CC_Vote   = 12;
	
}
