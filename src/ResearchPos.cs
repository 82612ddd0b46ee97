/// <summary>
/// Lists integer position codes whose names carry three underscore-separated numbers. Values 1 to
/// 58 follow the names in ascending order, from Pos_1_1_1 through Pos_5_3_2, but Pos_2_3_3 comes
/// last with 59 instead of following Pos_2_3_2. The value therefore cannot be computed from the
/// name, and sorting by value does not sort by name. Group sizes differ: first number 1 has
/// seventeen codes, 2 has seven, 3 has seventeen, 4 has twelve and 5 has six.
/// </summary>
public class ResearchPos
{
	public const int Pos_1_1_1 = 1;
	public const int Pos_1_1_2 = 2;
	public const int Pos_1_2_1 = 3;
	public const int Pos_1_2_2 = 4;
	public const int Pos_1_2_3 = 5;
	public const int Pos_1_2_4 = 6;
	public const int Pos_1_2_5 = 7;
	public const int Pos_1_3_1 = 8;
	public const int Pos_1_3_2 = 9;
	public const int Pos_1_3_3 = 10;
	public const int Pos_1_3_4 = 11;
	public const int Pos_1_3_5 = 12;
	public const int Pos_1_4_1 = 13;
	public const int Pos_1_4_2 = 14;
	public const int Pos_1_4_3 = 15;
	public const int Pos_1_4_4 = 16;
	public const int Pos_1_4_5 = 17;
	public const int Pos_2_1_1 = 18;
	public const int Pos_2_2_1 = 19;
	public const int Pos_2_2_2 = 20;
	public const int Pos_2_2_3 = 21;
	public const int Pos_2_3_1 = 22;
	public const int Pos_2_3_2 = 23;
	public const int Pos_3_1_1 = 24;
	public const int Pos_3_1_2 = 25;
	public const int Pos_3_2_1 = 26;
	public const int Pos_3_2_2 = 27;
	public const int Pos_3_2_3 = 28;
	public const int Pos_3_3_1 = 29;
	public const int Pos_3_3_2 = 30;
	public const int Pos_3_3_3 = 31;
	public const int Pos_3_4_1 = 32;
	public const int Pos_3_4_2 = 33;
	public const int Pos_3_4_3 = 34;
	public const int Pos_3_5_1 = 35;
	public const int Pos_3_5_2 = 36;
	public const int Pos_3_5_3 = 37;
	public const int Pos_3_6_1 = 38;
	public const int Pos_3_6_2 = 39;
	public const int Pos_3_6_3 = 40;
	public const int Pos_4_1_1 = 41;
	public const int Pos_4_1_2 = 42;
	public const int Pos_4_1_3 = 43;
	public const int Pos_4_1_4 = 44;
	public const int Pos_4_2_1 = 45;
	public const int Pos_4_2_2 = 46;
	public const int Pos_4_2_3 = 47;
	public const int Pos_4_2_4 = 48;
	public const int Pos_4_2_5 = 49;
	public const int Pos_4_3_1 = 50;
	public const int Pos_4_3_2 = 51;
	public const int Pos_4_3_3 = 52;
	public const int Pos_5_1_1 = 53;
	public const int Pos_5_2_1 = 54;
	public const int Pos_5_2_2 = 55;
	public const int Pos_5_2_3 = 56;
	public const int Pos_5_3_1 = 57;
	public const int Pos_5_3_2 = 58;
	public const int Pos_2_3_3 = 59;
}
