/// <summary>
/// Holds integer codes named for account, login, payment, reward and server events. The values run
/// 1 to 20 with 11 unused, and all codes share one int space, so a new code needs an unused value.
/// </summary>
public class Report
{
	public const int NewAccount = 1;
	public const int UserArchive = 2;
	public const int SucessfullLogin = 3;
	public const int FailedLogin = 4;
	public const int ConcumedCash = 5;
	public const int Payment = 6;
	public const int UserInfo = 7;
	public const int PaymentError = 8;
	public const int FBAccessToken = 9;
	public const int Jackpot = 10;
	public const int GetGiftCell = 12;
	public const int GetCashGiftCell = 13;
	public const int ApplyPurchase = 14;
	public const int Student_Purchase = 15;
	public const int  Event_Purchase = 16;
	
	public const int CCU = 17;
	public const int GetArenaCoinCell = 18;
	public const int ArenaReward = 19;
	public const int CreateRole = 20;
}
