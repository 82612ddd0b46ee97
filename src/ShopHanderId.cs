/// <summary>
/// Names shop handler codes 1 to 11; codes 7 to 9 are the hourly, daily and weekly sale-off
/// handlers.
/// </summary>
public class ShopHanderId
{
	public const int VipItem = 1;

	public const int UpgradeShop = 2;

	public const int RescourceShop = 3;

	public const int SpecialShop = 4;

	public const int HeroExp = 5;

	public const int HeroSkillExp = 6;

    public const int Hourly_Sale_Off = 7;

    public const int Daily_Sale_Off = 8;

    public const int Weekly_Sale_Off = 9;

    public const int Reduce_Time = 10;

    public const int KM_Event_Cuong_Hoa_Thach = 11;
}
