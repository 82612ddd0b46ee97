/*
 * Request with command 33 keying castle, building and cash cost; BSK repeats these keys as an
 * enum.
 */
using UnityEngine;

public class SkipUpgradeDelayRequest :Request {
	
	public const int	_CASTLE_ID = 0;
	public const int	_BUILDING_ID = 1;
	public const int	_COST_CASH = 2;

	public enum BSK
	{
		CASTLE_ID = _CASTLE_ID,
		BUILDING_ID = _BUILDING_ID,
		COST_CASH = _COST_CASH,
	}

	public SkipUpgradeDelayRequest (FBEncode en) : base(33, en)
	{
	}
}
