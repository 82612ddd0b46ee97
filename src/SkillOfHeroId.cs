/*
Skill
*/
public class SkillOfHeroId
{
	/// <summary>
	/// Ids start at 1 and rise by one through 46 with no gaps. Because these are const, each value
	/// is copied into calling code at compile time, so renumbering one means rebuilding every user.
	/// </summary>
	public const int Pha_Hoai = 1;
	public const int Xuyen_Tac = 2;
	public const int Ly_Gian = 3;
	public const int Gia_Mao = 4;
	public const int Hoa_Cong = 5;
	public const int Thuy_Cong = 6;
	public const int Loi_Cong = 7;
	public const int Nghi_Binh = 8;
	public const int Nguyen_Rua = 9;
	public const int Hon_Loan = 10;
	public const int Khich_Tuong = 11;
	public const int Mua_Chuoc = 12;
	/// <summary>
	/// Thuan_Binh_1 through Dai_Hoc_Si_1 take the eleven ids 13 to 23.
	/// </summary>
	public const int Thuan_Binh_1 = 13;
	public const int Ki_Binh_1 = 14;
	public const int Tuong_Binh_1 = 15;
	public const int Cung_Binh_1 = 16;
	public const int Thuy_Binh_1 = 17;
	public const int Thong_Lanh_1 = 18;
	public const int Dien_So_1 = 19;
	public const int Bao_Pho_1 = 20;
	public const int Chu_Su_1 = 21;
	public const int Khu_Mat_Su_1 = 22;
	public const int Dai_Hoc_Si_1 = 23;
	/// <summary>
	/// Ids 24 to 35 carry no numeric suffix.
	/// </summary>
	public const int Mai_Phuc = 24;
	public const int Bao_Vay = 25;
	public const int Co_Thu = 26;
	public const int Cam_Bay = 27;
	public const int Du_Kich = 28;
	public const int Cuong_Cong = 29;
	public const int Danh_Up = 30;
	public const int Giao_Dau = 31;
	public const int Gia_Bai = 32;
	public const int Ban_Tia = 33;
	public const int Tra_Hang = 34;
	public const int Khich_Le = 35;
	/// <summary>
	/// Ids 36 to 41 reuse the base names of ids 13 to 18 in the same order, with the suffix _2.
	/// </summary>
	public const int Thuan_Binh_2 = 36;
	public const int Ki_Binh_2 = 37;
	public const int Tuong_Binh_2 = 38;
	public const int Cung_Binh_2 = 39;
	public const int Thuy_Binh_2 = 40;
	public const int Thong_Lanh_2 = 41;
	public const int Phu_Uy_2 = 42;
	public const int Do_Uy_2 = 43;
	public const int Giam_Ba_2 = 44;
	public const int Giam_che_su_2 = 45;
	public const int Khu_mat_su_2 = 46;

}
