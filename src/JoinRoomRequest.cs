/*
 * Request with command 105 keying a strong value and a room.
 */
using UnityEngine;

public class JoinRoomRequest : Request
{
	public const int	_STRONG = 0;
	public const int	_ROOM = 1;
	
	public JoinRoomRequest(FBEncode en) : base(105,en) {}

}
