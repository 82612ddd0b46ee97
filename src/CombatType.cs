/// <summary>
/// Two combat codes: CB_PVP is 1 and CB_CAMPAIGN is 2.
/// </summary>
public class CombatType
{
	public const int CB_PVP	          		 		= 1;
	public const int CB_CAMPAIGN	     	 		= 2;
}
