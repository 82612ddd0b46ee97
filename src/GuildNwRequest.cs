/*
 * Friend and member-selection requests, commands 123 to 126 and 131. The request, response and
 * unfriend types put the friend id at key 0 and the type at key 1, with the accept flag at key 2.
 * FriendFetchRequest has only the type, at key 0.
 */
using UnityEngine;

public class FriendRequestRequest : Request
{
	public const int _FRIEND_ID = 0;
	public const int _FRIEND_TYPE = 1;

	public FriendRequestRequest(FBEncode en)
		: base(123, en)
	{

	}
}

public class FriendResponseRequest : Request
{
	public const int _FRIEND_ID = 0;
	public const int _FRIEND_TYPE = 1;
	public const int _IS_ACCEPT = 2;

	public FriendResponseRequest(FBEncode en)
		: base(124, en)
	{

	}
}

public class FriendFetchRequest : Request
{
	public const int _FRIEND_TYPE = 0;

	public FriendFetchRequest(FBEncode en)
		: base(125, en)
	{

	}
}

public class UnFriendRequest : Request
{
	public const int _FRIEND_ID = 0;
	public const int _FRIEND_TYPE = 1;

	public UnFriendRequest(FBEncode en)
		: base(126, en)
	{

	}
}

public class SelectMembersRequest : Request
{
	public const int SELECT_LIST = 0;

	public SelectMembersRequest(FBEncode en)
		: base(131, en)
	{
	}
}
