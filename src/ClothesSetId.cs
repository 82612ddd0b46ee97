/// <summary>
/// Set ids are a colour digit times 1000 plus a kind. WHITE, BLUE, YELLOW, RED and VIOLET are 1–5,
/// and the low digits give ClothesKind's Kind_ value, so Do_Gia_YELLOW is 3·1000 + 4 = 3004.
/// </summary>
public class ClothesSetId
{
	/// <summary>
	/// Constants are grouped by kind, so within a group the values step by 1000, not 1.
	/// </summary>
	public const int Thai_At_WHITE = 1001;
	public const int Thai_At_BLUE = 2001;
	public const int Thai_At_YELLOW = 3001;
	public const int Thai_At_RED = 4001;
	public const int Thai_At_VIOLET = 5001;
	public const int Bach_Tri_WHITE = 1002;
	public const int Bach_Tri_BLUE = 2002;
	public const int Bach_Tri_YELLOW = 3002;
	public const int Bach_Tri_RED = 4002;
	public const int Bach_Tri_VIOLET = 5002;
	public const int Kim_Tuong_WHITE = 1003;
	public const int Kim_Tuong_BLUE = 2003;
	public const int Kim_Tuong_YELLOW = 3003;
	public const int Kim_Tuong_RED = 4003;
	public const int Kim_Tuong_VIOLET = 5003;
	public const int Do_Gia_WHITE = 1004;
	public const int Do_Gia_BLUE = 2004;
	public const int Do_Gia_YELLOW = 3004;
	public const int Do_Gia_RED = 4004;
	public const int Do_Gia_VIOLET = 5004;
	public const int Ma_Toc_WHITE = 1005;
	public const int Ma_Toc_BLUE = 2005;
	public const int Ma_Toc_YELLOW = 3005;
	public const int Ma_Toc_RED = 4005;
	public const int Ma_Toc_VIOLET = 5005;
	public const int Long_Than_WHITE = 1006;
	public const int Long_Than_BLUE = 2006;
	public const int Long_Than_YELLOW = 3006;
	public const int Long_Than_RED = 4006;
	public const int Long_Than_VIOLET = 5006;
	public const int Te_Giac_WHITE = 1007;
	public const int Te_Giac_BLUE = 2007;
	public const int Te_Giac_YELLOW = 3007;
	public const int Te_Giac_RED = 4007;
	public const int Te_Giac_VIOLET = 5007;
	/// <summary>
	/// Dinh_Gia is kind 8, and kinds 9–12 have no sets in this class.
	/// </summary>
	public const int Dinh_Gia_WHITE = 1008;
	public const int Dinh_Gia_BLUE = 2008;
	public const int Dinh_Gia_YELLOW = 3008;
	public const int Dinh_Gia_RED = 4008;
	public const int Dinh_Gia_VIOLET = 5008;	
}
