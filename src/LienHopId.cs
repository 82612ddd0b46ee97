/// <summary>
/// Twenty-five integer codes named LIEN_HOP_1 through LIEN_HOP_25, declared as public constants, so
/// they are compile-time values.
/// </summary>
public class LienHopId
{
	/// <summary>
	/// Each value equals its numeric suffix, so LIEN_HOP_7 is 7, and the values run without gaps
	/// from 1 to 25.
	/// </summary>
	public const int LIEN_HOP_1 = 1;
	public const int LIEN_HOP_2 = 2;
	public const int LIEN_HOP_3 = 3;
	public const int LIEN_HOP_4 = 4;
	public const int LIEN_HOP_5 = 5;
	public const int LIEN_HOP_6 = 6;
	public const int LIEN_HOP_7 = 7;
	public const int LIEN_HOP_8 = 8;
	public const int LIEN_HOP_9 = 9;
	public const int LIEN_HOP_10 = 10;
	public const int LIEN_HOP_11 = 11;
	public const int LIEN_HOP_12 = 12;
	public const int LIEN_HOP_13 = 13;
	public const int LIEN_HOP_14 = 14;
	public const int LIEN_HOP_15 = 15;
	public const int LIEN_HOP_16 = 16;
	public const int LIEN_HOP_17 = 17;
	public const int LIEN_HOP_18 = 18;
	public const int LIEN_HOP_19 = 19;
	public const int LIEN_HOP_20 = 20;
	public const int LIEN_HOP_21 = 21;
	public const int LIEN_HOP_22 = 22;
	public const int LIEN_HOP_23 = 23;
	public const int LIEN_HOP_24 = 24;
	public const int LIEN_HOP_25 = 25;

}
