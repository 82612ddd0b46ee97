/// <summary>
/// Gives each arena round an id from 1 to 7; the id is not the round size, so ARENA_ROUND_4 is 3
/// and ARENA_ROUND_64 is 7.
/// </summary>
public class ArenaRoundId

{
	public const int ARENA_ROUND_1 = 1;	//ARENA_ROUND_1
	public const int ARENA_ROUND_2 = 2;	//ARENA_ROUND_2
	public const int ARENA_ROUND_4 = 3;	//ARENA_ROUND_4
	public const int ARENA_ROUND_8 = 4;	//ARENA_ROUND_8
	public const int ARENA_ROUND_16 = 5;	//ARENA_ROUND_16
	public const int ARENA_ROUND_32 = 6;	//ARENA_ROUND_32
	public const int ARENA_ROUND_64 = 7;	//ARENA_ROUND_64
}
