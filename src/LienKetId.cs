/// <summary>
/// Twenty-five integer codes, LIEN_KET_1 through LIEN_KET_25, declared as public constants.
/// </summary>
public class LienKetId
{
	/// <summary>
	/// Each value matches its suffix, so LIEN_KET_12 is 12, with no gaps from 1 to 25.
	/// </summary>
	public const int LIEN_KET_1 = 1;
	public const int LIEN_KET_2 = 2;
	public const int LIEN_KET_3 = 3;
	public const int LIEN_KET_4 = 4;
	public const int LIEN_KET_5 = 5;
	public const int LIEN_KET_6 = 6;
	public const int LIEN_KET_7 = 7;
	public const int LIEN_KET_8 = 8;
	public const int LIEN_KET_9 = 9;
	public const int LIEN_KET_10 = 10;
	public const int LIEN_KET_11 = 11;
	public const int LIEN_KET_12 = 12;
	public const int LIEN_KET_13 = 13;
	public const int LIEN_KET_14 = 14;
	public const int LIEN_KET_15 = 15;
	public const int LIEN_KET_16 = 16;
	public const int LIEN_KET_17 = 17;
	public const int LIEN_KET_18 = 18;
	public const int LIEN_KET_19 = 19;
	public const int LIEN_KET_20 = 20;
	public const int LIEN_KET_21 = 21;
	public const int LIEN_KET_22 = 22;
	public const int LIEN_KET_23 = 23;
	public const int LIEN_KET_24 = 24;
	public const int LIEN_KET_25 = 25;

}
