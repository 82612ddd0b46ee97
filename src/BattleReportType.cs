/// <summary>
/// Two integer ids that tell a combat report from a scout report.
/// </summary>
public class BattleReportType

{
	public const int COMBAT_REPORT = 1;	//COMBAT_REPORT
	public const int SCOUT_REPORT = 2;	//SCOUT_REPORT
}
