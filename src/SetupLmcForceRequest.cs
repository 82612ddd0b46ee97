/*
 * Request with six troop keys 0–5 and a command supplied by the caller.
 */
using UnityEngine;

public class SetupLmcForceRequest : Request
{
	public const int	_TROOP_1 = 0;
	
	public const int	_TROOP_2 = 1;
	
	public const int	_TROOP_3 = 2;
	
	public const int	_TROOP_4 = 3;
	
	public const int	_TROOP_5 = 4;
	
	public const int	_TROOP_6 = 5;
	
	public SetupLmcForceRequest(int cmd, FBEncode en): base(cmd, en){}

}
