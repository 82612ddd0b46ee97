/*
 * SetupArmyForceRequest fixed to command 25, reusing its six troop keys.
 */
using UnityEngine;

public class BoPhongRequest : SetupArmyForceRequest
{
	public BoPhongRequest(FBEncode en): base(25,en) {}
}
