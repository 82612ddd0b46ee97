/*
 * Base for army-force requests: six troop keys 0–5, with the command supplied by the caller, as
 * the subclasses do.
 */
using UnityEngine;

public class SetupArmyForceRequest : Request
{
	public const int	_TROOP_1 = 0;
	public const int	_TROOP_2 = 1;
	public const int	_TROOP_3 = 2;
	public const int	_TROOP_4 = 3;
	public const int	_TROOP_5 = 4;
	public const int	_TROOP_6 = 5;
	
	public SetupArmyForceRequest(int command, FBEncode en): base(command,en) {}
}
