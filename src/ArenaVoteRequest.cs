/// <summary>
/// Request with command 241 keying warrior, round, duel and arena coin, 0–3.
/// </summary>
public class ArenaVoteRequest : Request
{
	public const int	_WARRIOR_ID = 0;
	public const int	_ROUND_ID = 1;
	public const int	_DUEL_ID = 2;
	public const int	_ARENA_COIN = 3;
	
	public ArenaVoteRequest(FBEncode en): base(241,en) {}
}
