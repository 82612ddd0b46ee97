/// <summary>
/// Names three CommomGift ids, numbered 1 through 3.
/// </summary>
public class CommomGiftId
{
	public const int Register_facebook = 1;
	public const int Register_email = 2;
	public const int NewBie_Reward = 3;
}
