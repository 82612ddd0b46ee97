/// <summary>
/// Numbers the four seasons from 1 for spring to 4 for winter.
/// </summary>
public class Season
{
	public const int SEASON_SPRING = 1;

	public const int SEASON_SUMMER = 2;

	public const int SEASON_AUTUMN = 3;

	public const int SEASON_WINTER = 4;
}
