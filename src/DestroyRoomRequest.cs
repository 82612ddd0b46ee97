/*
 * Request with command 106 keying only a room at slot 0.
 */
using UnityEngine;

public class DestroyRoomRequest : Request
{
	public const int	_ROOM = 0;
	
	public DestroyRoomRequest(FBEncode en) : base(106,en) {}
}
