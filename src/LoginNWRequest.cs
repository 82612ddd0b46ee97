using UnityEngine;
using System;


/// <summary>
/// Field keys 0 to 11 must match the server's login key order.
/// </summary>
public class LoginRequest : Request
{    
    public const int USER_ID = 0; 
    public const int EMAIL = 1; 
    public const int PASSWORD = 2; 
    public const int FACEBOOK_ID = 3; 
    public const int FACEBOOK_TOKEN = 4; 
    public const int CRC = 5; 
    public const int IS_REGISTER = 6; 
    public const int PLATFORM = 7;
    public const int VERSION = 8;
    public const int DEVICE_ID = 9;
	public const int FB_SIGNED_REQUEST = 10;
	public const int LANGUAGE = 11;

    public LoginRequest(FBEncode en) : base(1, en)
    {

    }
}

/// <summary>
/// Decodes every field without calling the base decode or checking Success, so values are filled
/// even when the server reports a failure.
/// </summary>
public class LoginResponse : MsgReceiveResponse
{
    public const int TIME = 0; 
    public const int USER_ID = 1; 
    public const int ROLE_ID = 2; 
    public const int SESSION = 3; 
    public const int LOCK_TO = 4;
    public const int SERVER_VERSION = 5;
    public const int NEW_VERSION_IS_RELEASED = 6;
    public const int BAN_IAP = 7;

    public override void DecodeMsg(MsgDecode de)
    {
        // Time and LockTo are read as unix times into long values.
        Time = de.getUnixTime(TIME);
        UserId = de.getString(USER_ID);
        RoleId = de.getString(ROLE_ID);
        Session = de.getString(SESSION);
        LockTo = de.getUnixTime(LOCK_TO);        
        ServerVersion = de.getInt(SERVER_VERSION);
        IsNewVersion = de.getBoolean(NEW_VERSION_IS_RELEASED);
        IsBanIAP = de.getBoolean(BAN_IAP);
    }

    /// <summary>
    /// Current server timestamp. Use to count down
    /// </summary>
    /// <value>The time.</value>
    public long Time { get; private set; }
    /// <summary>
    /// User identifier. 
    /// For guest stup use, mostly no use in game.
    /// </summary>
    /// <value>The user identifier.</value>
    public string UserId { get; private set; }
    /// <summary>
    /// Main id to user, file play software.
    /// </summary>
    /// <value>The role identifier.</value>
    public string RoleId { get; private set; }
    /// <summary>
    /// Current session
    /// </summary>
    /// <value>The session.</value>
    public string Session { get; private set; }
    /// <summary>
    /// For disable spam recharge.
    /// User cannot recharge until this time
    /// </summary>
    /// <value>The lock to.</value>
    public long LockTo { get; private set; }
    /// <summary>
    /// Version of server.
    /// </summary>
    /// <returns>The version.</returns>
    public int ServerVersion { get; private set; }
    /// <summary>
    /// Server whether is new version
    /// </summary>
    /// <value><c>true</c> if this instance is new version; otherwise, <c>false</c>.</value>
    public bool IsNewVersion { get; private set; }
    /// <summary>
    /// Server ban iap this time
    /// </summary>
    /// <value><c>true</c> if this instance is ban iap; otherwise, <c>false</c>.</value>
    public bool IsBanIAP { get; private set; }
}
