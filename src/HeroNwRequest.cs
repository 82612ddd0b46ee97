/*
 * Requests and responses for hero operations. Requests fix a command number and field keys.
 * Several requests also declare an enum BSK whose members are set equal to those keys, giving a
 * second name for the same key value. Responses run the base decoding, then read their fields only
 * when Success is true.
 */
using UnityEngine;

public class AssignGeneralTitleRequest : Request
{
    public const int _HERO_ID = 0; 
    public const int _TITLE_ID = 1; 
    public const int _IS_REMOVE = 2; 

    public AssignGeneralTitleRequest(FBEncode en)
        : base(28, en)
    {

    }
}



public class AssignWarlordRequest : Request
{
    public const int _HERO_ID = 0; 

    public AssignWarlordRequest(FBEncode en)
        : base(29, en)
    {

    }
}

public class RecruitRequest : Request
{
    public const int _RECRUIT_TYPE = 0; 
    public const int _CASH = 1;

    public RecruitRequest(FBEncode en)
        : base(52, en)
    {

    }
}
public class RecruitResponse : MsgReceiveResponse
{
    public const int _REWARD = 0;

    public RecruitResponse()
    {


    }

    public GiftPack Reward { get; private set; }

    public override void DecodeMsg(MsgDecode de)
    {

        base.DecodeMsg(de);
        if (Success)
        {

            // A new GiftPack is created on each successful decode and filled from the binary
            // sub-message at key 0, so it replaces any earlier Reward.
            Reward = new GiftPack();
            Reward.Sync(de.getBinary(_REWARD));
        }
    }
}

public class GainLoyalRequest : Request
{
    public const int _CASH = 0; 
    public const int _HERO = 1; 

    public enum BSK
    {
        /// <summary>
        /// Each BSK member equals its constant, so (int)BSK.HERO_ID is 1, the same key as _HERO.
        /// </summary>
        COST_CASH = _CASH,
        HERO_ID = _HERO,
    }

    public GainLoyalRequest(FBEncode en)
        : base(71, en)
    {

    }
}

/// <summary>
/// Same key layout and BSK names as ReviewRebornRequest (hero id at 0, next reborn count at 1), but
/// sent as command 9 instead of 78.
/// </summary>
public class RebornHeroRequest : Request
{
    public const int _HERO_ID = 0; 
    public const int _NEXT_REBORN_COUNT = 1; 

    public enum BSK
    {
        HERO_ID = _HERO_ID,
        NEXT_REBORN = _NEXT_REBORN_COUNT,
    }

    public RebornHeroRequest(FBEncode en)
        : base(9, en)
    {

    }
}

public class ReviewRebornRequest : Request
{
    public const int _HERO_ID = 0; 
    public const int _NEXT_REBORN_COUNT = 1; 

    public enum BSK
    {
        HERO_ID = _HERO_ID,
        NEXT_REBORN = _NEXT_REBORN_COUNT,
    }

    public ReviewRebornRequest(FBEncode en)
        : base(78, en)
    {

    }
}

public class ReviewRebornResponse : MsgReceiveResponse
{
    public const int _LEVEL = 0; 
    public const int _EXP = 1; 
    public const int _POWER = 2;

    public ReviewRebornResponse()
    {

        
    }

    public int Level { get; private set; }   
    public int Exp { get; private set; }
    public int Power { get; private set; }    

    public override void DecodeMsg(MsgDecode de)
    {

        base.DecodeMsg(de);
        if (Success)
        {

            // Level, Exp and Power are read from keys 0, 1 and 2 only on Success; otherwise they
            // remain 0.
            Level = de.getInt(_LEVEL);
            Exp = de.getInt(_EXP);
            Power = de.getInt(_POWER);
        }
    }
}

/// <summary>
/// DestroyBinhPhapRequest and SwapBinhPhapRequest share the same keys and BSK names and differ only
/// in command number, 75 versus 83.
/// </summary>
public class DestroyBinhPhapRequest : Request
{
    public const int _HERO = 0; 
    public const int _BINH_PHAP = 1; 

    public enum BSK
    {
        HERO_ID = _HERO,
        CP_ID = _BINH_PHAP,
    }

    public DestroyBinhPhapRequest(FBEncode en)
        : base(75, en)
    {

    }
}
public class SwapBinhPhapRequest : Request
{
    public const int _HERO = 0; 
    public const int _BINH_PHAP = 1; 

    public enum BSK
    {
        HERO_ID = _HERO,
        CP_ID = _BINH_PHAP,
    }

    public SwapBinhPhapRequest(FBEncode en)
        : base(83, en)
    {

    }
}

public class ChangeHeroSkillRequest : Request
{
    public const int _HERO = 0; 
    public const int _CASH = 1; 

    public enum BSK
    {
        HERO_ID = _HERO,
        COST_CASH = _CASH,
    }

    public ChangeHeroSkillRequest(FBEncode en)
        : base(76, en)
    {

    }
}

public class ChangeHeroSkillResponse : MsgReceiveResponse
{
    public const int _NEW_SKILL = 0;


    public ChangeHeroSkillResponse()
    {


    }

    public int NewSkillId { get; private set; }

    public override void DecodeMsg(MsgDecode de)
    {

        base.DecodeMsg(de);
        if (Success)
        {

            // Only the new skill id is returned, as an int at key 0.
            NewSkillId = de.getInt(_NEW_SKILL);
        }
    }
}

public class QuyAnRequest : Request
{
    public const int _HERO = 0; 

    public enum BSK
    {
        HERO_ID = _HERO,
    }

    public QuyAnRequest(FBEncode en)
        : base(77, en)
    {

    }
}

public class QuyAnResponse : MsgReceiveResponse
{
    public const int _REWARD = 0;

    public QuyAnResponse()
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

/// <summary>
/// Command 245 with the single key _HERO at 0 and, unlike its neighbours, no BSK enum.
/// </summary>
public class FastUnAssignHeroRequest : Request
{
    public const int _HERO = 0; 
    
    public FastUnAssignHeroRequest(FBEncode en)
        : base(245, en)
    {

    }
    
}
