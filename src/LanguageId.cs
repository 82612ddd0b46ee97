/// <summary>
/// Integer codes 1 to 4, each naming one of four languages.
/// </summary>
public class LanguageId
{
	public const int VIETNAMESE = 1;
	public const int ENGLISH = 2;
	public const int CHINESE = 3;
	public const int TAIWAN = 4;

}
