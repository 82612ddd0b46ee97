/// <summary>
/// Twelve Kind_ values from 1 to 12. Kinds 1–8 equal the low digits of matching ClothesSetId
/// values, so Kind_Te_Giac is 7 and Te_Giac_RED is 4007.
/// </summary>
public class ClothesKind
{
	public const int Kind_Thai_At = 1;
	public const int Kind_Bach_Tri = 2;
	public const int Kind_Kim_Tuong = 3;
	public const int Kind_Do_Gia = 4;
	public const int Kind_Ma_Toc = 5;
	public const int Kind_Long_Than = 6;
	public const int Kind_Te_Giac = 7;
	public const int Kind_Dinh_Gia = 8;
	public const int Kind_Bach_Ho = 9;
	public const int Kind_Thanh_Long = 10;
	public const int Kind_Chu_Tuoc = 11;
	public const int Kind_Huyen_Vu = 12;	
}
