/// <summary>
/// Defines five research category codes, numbered 1 to 5 without gaps.
/// </summary>
public class ResearchType
{
	public const int RESEARCH_BINHSI = 1;
	public const int RESEARCH_TRANGBI = 2;
	public const int RESEARCH_TUONG = 3;
	public const int RESEARCH_SANXUAT = 4;
	public const int RESEARCH_QUANLY = 5;
}
