/*
 * Request with command 6 keying castle, function and hero.
 */
using UnityEngine;

public class SetBuildingStaffRequest : Request {

		public const int	_CASTLE = 0;
		public const int	_FUNC = 1;
		public const int	_HERO = 2;
		
		public SetBuildingStaffRequest(FBEncode en) : base (6, en){}
}
