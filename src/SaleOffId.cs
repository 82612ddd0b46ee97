/// <summary>
/// Holds int codes 1 to 45 for sale-off entries, with no gaps. The first nine are single entries;
/// most later ones are numbered variants of those names.
/// </summary>
public class SaleOffId
{
	public const int Sale_off_Luot = 1;

	public const int Sale_off_Vang = 2;

	public const int Sale_off_Luong = 3;

	public const int Sale_off_Trang_Dinh = 4;

	public const int Sale_off_The_Chieu_Mo_Cao_Cap = 5;
	
	public const int Sale_off_Luc_Thiet = 6;

	public const int Sale_off_Hoang_Thiet = 7;

	public const int Sale_off_Xich_Thiet = 8;

	public const int Sale_off_Tu_Thiet = 9;

    /// <summary>
    /// From here most entries come in _1/_2 pairs, e.g. Sale_off_Hac_Thach_1 is 10 and _2 is 11,
    /// while Hac_Thach_3 at 12 has no partner pair.
    /// </summary>
    public const int Sale_off_Hac_Thach_1 = 10;

    public const int Sale_off_Hac_Thach_2 = 11;

    public const int Sale_off_Hac_Thach_3 = 12;

    public const int Sale_off_Dui_1 = 13;

    public const int Sale_off_Dui_2 = 14;

    /// <summary>
    /// Luc_Thiet_1 (15) and _2 (16) differ from plain Sale_off_Luc_Thiet (6), so a check against
    /// the base code does not match the numbered ones.
    /// </summary>
    public const int Sale_off_Luc_Thiet_1 = 15;

    public const int Sale_off_Luc_Thiet_2 = 16;

    public const int Sale_off_Hoang_Thiet_1 = 17;

    public const int Sale_off_Hoang_Thiet_2 = 18;

    public const int Sale_off_Xich_Thiet_1 = 19;

    public const int Sale_off_Xich_Thiet_2 = 20;

    public const int Sale_off_Tu_Thiet_1 = 21;

    public const int Sale_off_Tu_Thiet_2 = 22;

    public const int Sale_off_Vang_1 = 23;

    public const int Sale_off_Vang_2 = 24;

    public const int Sale_off_Luong_1 = 25;

    public const int Sale_off_Luong_2 = 26;

    /// <summary>
    /// Values 27 to 31 are single entries without a number suffix.
    /// </summary>
    public const int Sale_off_Cung = 27;

    public const int Sale_off_Thuan = 28;

    public const int Sale_off_Ngua = 29;

    public const int Sale_off_Voi = 30;

    public const int Sale_off_Thuyen = 31;

    public const int Sale_off_Luot_1 = 32;

    public const int Sale_off_Luot_2 = 33;

    public const int Sale_off_Trang_Dinh_1 = 34;

    public const int Sale_off_Trang_Dinh_2 = 35;

    /// <summary>
    /// Ruong_Da_Cap_3 and Ruong_Da_Cap_5 are two separate codes, 36 and 37.
    /// </summary>
    public const int Sale_off_Ruong_Da_Cap_3 = 36;

    public const int Sale_off_Ruong_Da_Cap_5 = 37;

    public const int Sale_off_Hoa_Cuong_1 = 38;

    public const int Sale_off_Hoa_Cuong_2 = 39;

    public const int Sale_off_Tui_Chien_Phap = 40;

    public const int Sale_off_Tui_Muu_Luoc = 41;

    public const int Sale_off_Dac_Che_Ngan_1 = 42;

    public const int Sale_off_Dac_Che_Ngan_2 = 43;

    public const int Sale_off_Tinh_Sa_1 = 44;

    /// <summary>
    /// 45 is the highest code, so the next new entry would take 46.
    /// </summary>
    public const int Sale_off_Tinh_Sa_2 = 45;

}
