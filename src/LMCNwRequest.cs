/*
 * Requests and responses for the LMC mode. Most requests here take the command number as a
 * constructor argument, so one key layout can be sent under whichever command the caller passes.
 * LMCAssignTitleRequest, LmcUpdatePowerRequest and LmcUnlockActionRequest fix theirs instead, at
 * 113, 120 and 122. Responses decode the base first and read their own fields only when Success is
 * true. From binary sub-messages they build a GuildWarMapTileModel, a FightingScript, a GiftPack
 * or a member list.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetTileRequest : Request
{
    public const int _MAP_DATA_VERSION = 0;
    public const int _ROOM_ID = 1;
    public const int _TILE_ID = 2;

    /// <summary>
    /// cmd goes straight to the base constructor, so the caller decides which command this tile
    /// request is sent as.
    /// </summary>
    public GetTileRequest(int cmd, FBEncode en)
        : base(cmd, en)
    {

    }
}

public class GetTileResponse : MsgReceiveResponse
{
    public const int _MAP = 0;

    public GetTileResponse()
    {


    }

    public GuildWarMapTileModel Tile { get; private set; }

    public override void DecodeMsg(MsgDecode de)
    {

        base.DecodeMsg(de);
        if (Success)
        {
            Tile = new GuildWarMapTileModel();
            Tile.Sync(de.getBinary(_MAP));
        }
    }
}

public class LMCMoveRequest : Request
{
    public const int _ROOM_ID = 0; 
    public const int _TILE_ID = 1; 
    /// <summary>
    /// The skip flag at key 2 is paired with the cash amount for the skip at key 3.
    /// </summary>
    public const int _IS_SKIP = 2;
    public const int _SKIP_CASH = 3;

    public LMCMoveRequest(int cmd, FBEncode en)
        : base(cmd, en)
    {

    }
}

public class LMCMoveResponse : MsgReceiveResponse
{
    public const int _SCRIPT = 0;

    public LMCMoveResponse()
    {


    }

    public FightingScript Script { get; private set; }

    public override void DecodeMsg(MsgDecode de)
    {

        base.DecodeMsg(de);
        if (Success)
        {

            // The script sub-message may be absent. When getBinary returns null, Script is left
            // unset rather than built empty.
            MsgDecode _script = de.getBinary(_SCRIPT);
            if (_script != null)
            {

                Script = new FightingScript();
                Script.Sync(_script);
            }
        }
    }
}

public class LMCAssignTitleRequest : Request
{
    public const int _USER_ID = 0; 
    public const int _TITLE_ID = 1; 

    public LMCAssignTitleRequest(FBEncode en)
        : base(113, en)
    {

    }
}

public class BuyLMCItemRequest : Request
{
    public const int _SHOP_ID = 0; 
    
    public const int _QUANTITY = 1; 
    public const int _CASH = 2;
    
    public BuyLMCItemRequest(int cmd, FBEncode en)
        : base(cmd, en)
    {

    }
}

public class BuyLMCItemResponse : MsgReceiveResponse
{
    public const int _REWARD = 0;

    public BuyLMCItemResponse()
    {


    }

    public GiftPack Reward { get; private set; }

    public override void DecodeMsg(MsgDecode de)
    {

        base.DecodeMsg(de);
        if (Success)
        {

            Reward = new GiftPack();
            Reward.Sync(de.getBinary(_REWARD));
        }
    }
}

public class LmcUseItemRequest : Request
{
    public const int _ITEM_ID = 0; 
    public const int _OPTION = 1; 

    public LmcUseItemRequest(int cmd, FBEncode en)
        : base(cmd, en)
    {

    }
}

public class LmcEventNotifyResponse : MsgReceiveResponse
{
    public const int _MSG = 0;

    public LmcEventNotifyResponse()
    {


    }

    public string Msg { get; private set; }


    public override void DecodeMsg(MsgDecode de)
    {

        base.DecodeMsg(de);
        if (Success)
        {

            // Msg is a plain string at key 0 and stays null when Success is false.
            Msg = de.getString(_MSG);
        }
    }
}

public class LMCBossRewardResponse : MsgReceiveResponse
{
    public const int _REWARD = 0;

    public LMCBossRewardResponse()
    {


    }

    public GiftPack Reward { get; private set; }

    public override void DecodeMsg(MsgDecode de)
    {

        base.DecodeMsg(de);
        if (Success)
        {

            Reward = new GiftPack();
            Reward.Sync(de.getBinary(_REWARD));
        }
    }
}

public class LmcMakeMissionRequest : Request
{
    public const int _ROOM_ID = 0; 
    public const int _TILE_ID = 1; 
    public const int _MISSION_ID = 2; 

    public LmcMakeMissionRequest(int cmd, FBEncode en)
        : base(cmd, en)
    {

    }
}

public class LmcPullScriptRequest : Request
{
    public const int SCRIPT_ID = 0; 
    public const int ROOM_ID = 1; 

    public LmcPullScriptRequest(int cmd, FBEncode en)
        : base(cmd, en)
    {

    }
}



public class LmcPullScriptResponse : MsgReceiveResponse
{
    public const int _SCRIPT = 0;

    public LmcPullScriptResponse()
    {


    }

    public FightingScript Script { get; private set; }

    public override void DecodeMsg(MsgDecode de)
    {

        base.DecodeMsg(de);
        if (Success)
        {

            MsgDecode _script = de.getBinary(_SCRIPT);
            if (_script != null)
            {
                Script = new FightingScript();
                Script.Sync(_script);
            }
        }
    }
}

public class LmcPullTopRequest : Request
{
    public const int _ROOM_ID = 0; 
    public const int _GUILD_ID = 1; 
    /// <summary>
    /// The caller's data version goes out with the room and guild ids, and the response returns a
    /// version of its own at key 1.
    /// </summary>
    public const int _DATA_VERSION = 2; 

    public LmcPullTopRequest(int cmd, FBEncode en)
        : base(cmd, en)
    {

    }
}

public class LmcPullTopResponse : MsgReceiveResponse
{
    public const int _TOP_ARRAY = 0; 
    public const int _DATA_VERSION = 1; 

    public LmcPullTopResponse()
    {


    }

    public SyncArrayObject<GuildMember> TopData { get; private set; }
    public int Version { get; private set; }

    public override void DecodeMsg(MsgDecode de)
    {

        base.DecodeMsg(de);
        if (Success)
        {
            // Version is read first and is kept even when the top array turns out to be null, in
            // which case TopData stays unset.
            Version = de.getInt(_DATA_VERSION);
            MsgDecode[] _topArray = de.getArrayBinary(_TOP_ARRAY);
            if (_topArray != null)
            {
                TopData = new SyncArrayObject<GuildMember>();
                TopData.Sync(_topArray);
                // Sorts the list from OriginalValues by Points, highest first: members with 5, 9
                // and 2 points come out as 9, 5, 2.
                List<GuildMember> lstMember = TopData.OriginalValues;
                //order
                lstMember.Sort((x, y) => y.Points.CompareTo(x.Points));
            }
        }
    }
}
/// <summary>
/// Declares no field keys; the request carries only command 120 and whatever the encoder holds.
/// </summary>
public class LmcUpdatePowerRequest : Request
{
    public LmcUpdatePowerRequest(FBEncode en)
        : base(120, en)
    {

    }
}

public class LmcFinishedResponse : MsgReceiveResponse
{
    public const int _IS_WIN = 0; 
    
    public const int _REWARD = 1;
    
    public LmcFinishedResponse()
    {

        
    }

    public bool IsWin { get; private set; }   

    public GiftPack Reward { get; private set; }   

    public override void DecodeMsg(MsgDecode de)
    {

        base.DecodeMsg(de);
        if (Success)
        {

            // Both fields are read on Success, and the reward GiftPack is built whether IsWin is
            // true or false.
            IsWin = de.getBoolean(_IS_WIN);

            Reward = new GiftPack();
            Reward.Sync(de.getBinary(_REWARD));
        }
    }
}
public class LmcUnlockActionRequest : Request
{
    public LmcUnlockActionRequest(FBEncode en)
        : base(122, en)
    {

    }
} 
