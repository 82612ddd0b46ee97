/// <summary>
/// Holds one match's joined-member count, start value and id.
/// </summary>
public class TDCMatchData
{
	public int	JoinedMembers;
	public long	StartAt;
	public int	MatchId;
}
