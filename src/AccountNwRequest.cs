/*
 * Request types for account operations. Each constructor passes the base Request a fixed command
 * number and the caller's encoder, and the constants name the keys under which that request's
 * fields are encoded.
 */
using UnityEngine;

public class ChangePasswordRequest : Request
{
    public const int _OLD_PASSWORD = 0;
    public const int _NEW_PASSWORD = 1;

    public ChangePasswordRequest( FBEncode encode)
        : base(34, encode)
    {
    }
}

public class ResetAccountRequest : Request
{
	public const int _CONFIRM_TEXT = 0;
	public const int _COST_CASH = 1;
	
	public ResetAccountRequest(FBEncode encode)
		: base(35, encode)
	{
	}
}

public class GetEmailRegisterRewardRequest : Request
{
    public const int _EMAIL = 0; 
    public const int _PASSWORD = 1; 
    public const int _GET_REWARD_ONLY = 2;

    public GetEmailRegisterRewardRequest(FBEncode en)
        : base(40, en)
    {

    }
}

public class GetFBRegisterRewardRequest : Request
{
    /// <summary>
    /// Same key layout as the email variant, with key 2 again holding the reward-only flag, but
    /// sent as command 39 instead of 40.
    /// </summary>
    public const int _FACEBOOK_ID = 0; 
    public const int _ACCESS_TOKEN = 1; 
    public const int _GET_REWARD_ONLY = 2;

    public GetFBRegisterRewardRequest(FBEncode en)
        : base(39, en)
    {

    }
}
