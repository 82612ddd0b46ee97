/// <summary>
/// Names 52 clothes ids. Ids 1–48 form eight runs of six, one run per kind in the order of
/// ClothesKind's Kind_ constants 1–8, so kind k covers (k−1)·6+1 to k·6. For example,
/// Kind_Kim_Tuong is 3, which gives ids 13–18.
/// </summary>
public class ClothesId
{
	public const int Khan_Thai_At = 1;
	public const int Dai_Thai_At = 2;
	public const int Phat_Tran_Thai_At = 3;
	public const int Ngua_Thai_At = 4;
	/// <summary>
	/// In every run of six, the Gang_ name is fifth and the Giay_ name sixth: 5 and 6 here, and 47
	/// and 48 for Dinh_Gia.
	/// </summary>
	public const int Gang_Thai_At = 5;
	public const int Giay_Thai_At = 6;
	public const int Khan_Bach_Tri = 7;
	public const int Ao_Lua_Bach_Tri = 8;
	public const int Quat_Bach_Tri = 9;
	public const int Ngua_Bach_Tri = 10;
	public const int Gang_Bach_Tri = 11;
	public const int Giay_Bach_Tri = 12;
	public const int Non_Kim_Tuong = 13;
	public const int Giap_Kim_Tuong = 14;
	public const int Roi_Kim_Tuong = 15;
	public const int Kim_Tuong = 16;
	public const int Gang_Kim_Tuong = 17;
	public const int Giay_Kim_Tuong = 18;
	public const int Non_Vai_Do_Gia = 19;
	public const int Ho_Tam_Do_Gia = 20;
	public const int Dai_Dao_Do_Gia = 21;
	public const int Thiet_Ky_Do_Gia = 22;
	public const int Gang_Do_Gia = 23;
	public const int Giay_Do_Gia = 24;
	public const int Khoi_Giap_Ma_Toc = 25;
	public const int Moc_Giap_Ma_Toc = 26;
	public const int Song_Hoan_Ma_Toc = 27;
	public const int Ho_Ma_Toc = 28;
	public const int Gang_Ma_Toc = 29;
	public const int Giay_Ma_Toc = 30;
	public const int Kim_Cang_Long_Than = 31;
	public const int Chien_Bao_Long_Than = 32;
	public const int Truong_Long_Than = 33;
	public const int Chien_Ma_Long_Than = 34;
	public const int Gang_Long_Than = 35;
	public const int Giay_Long_Than = 36;
	public const int So_Te_Giac = 37;
	public const int Giap_Da_Te_Giac = 38;
	public const int Thiet_Tien_Te_Giac = 39;
	public const int Pha_Thach_Te_Giac = 40;
	public const int Gang_Te_Giac = 41;
	public const int Giay_Te_Giac = 42;
	public const int Mao_Dinh_Gia = 43;
	public const int Thiet_Giap_Dinh_Gia = 44;
	public const int Truong_Kich_Dinh_Gia = 45;
	public const int Nguu_Than_Dinh_Gia = 46;
	public const int Gang_Dinh_Gia = 47;
	public const int Giay_Dinh_Gia = 48;
	/// <summary>
	/// From here each id stands alone, and ids 49–52 line up with Kind_Bach_Ho to Kind_Huyen_Vu
	/// (9–12) as id = kind + 40.
	/// </summary>
	public const int An_Bach_Ho = 49;
	public const int An_Thanh_Long = 50;
	public const int An_Chu_Tuoc = 51;
	public const int An_Huyen_Vu = 52;
}
