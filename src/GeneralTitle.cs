/// <summary>
/// Title ids 1 to 13 as constants; Warlord shares its value 13 with GeneralTitleInfo.Type.HAO_KIET.
/// </summary>
public class GeneralTitle
{
	public const int Nha_Tuong = 1;
	public const int Tien_Phong = 2;
	public const int Tam_Phuc = 3;
	public const int Than_Ve = 4;
	public const int Ngoai_Giap = 5;
	public const int Thap_Dao = 6;
	public const int Thu_Lai = 7;
	public const int Nho_Lam = 8;
	public const int Tham_Lang = 9;
	public const int Tan_Su = 10;
	public const int Thuong_Thu = 11;
	public const int Thai_Su = 12;
	public const int Warlord = 13;
}
