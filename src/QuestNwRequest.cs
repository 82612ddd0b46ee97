/*
 * Quest, shop and item requests with their reward responses. Each response runs the base decoding
 * and, only when Success is true, builds a GiftPack from the binary sub-message at key 0. All but
 * one create the GiftPack whenever Success holds. UseItemResponse alone first checks for a missing
 * sub-message.
 */
using UnityEngine;

public class GetQuestRewardRequest : Request
{
    public const int _QUEST_LINE = 0; 
    public const int _QUEST_GROUP = 1; 
    public const int _QUEST_ID = 2; 

    public GetQuestRewardRequest(FBEncode en)
        : base(46, en)
    {

    }

}

public class GetQuestRewardResponse : MsgReceiveResponse
{
    public const int _GIFT = 0;

    public GetQuestRewardResponse()
    {

        
    }

    public GiftPack Gift { get; private set; }   

    public override void DecodeMsg(MsgDecode de)
    {

        base.DecodeMsg(de);
        if (Success)
        {

            // The gift is read into a local and synced into a new GiftPack, so a repeated decode
            // replaces the previous Gift object.
            MsgDecode _gift = de.getBinary(_GIFT);
            Gift = new GiftPack();
            Gift.Sync(_gift);

        }
    }
}

public class GetDailyQuestLargeReward : Request
{
    public const int _LARGE_REWARD_ID = 0; 

    public GetDailyQuestLargeReward(FBEncode en)
        : base(47, en)
    {

    }

}

public class GetDQLargeRewardResponse : MsgReceiveResponse
{
    public const int _GIFT = 0;

    public GetDQLargeRewardResponse()
    {

        
    }

    public GiftPack Gift { get; private set; }   

    public override void DecodeMsg(MsgDecode de)
    {

        base.DecodeMsg(de);
        if (Success)
        {

            MsgDecode _gift = de.getBinary(_GIFT);
            Gift = new GiftPack();
            Gift.Sync(_gift);


        }
    }
}

/**
 * refresh delay quest
 */
public class RefreshDelayQuestRequest : Request
{
    public const int _CASH = 0; 
    public const int _QUEST_LINE = 1; 

    public RefreshDelayQuestRequest(FBEncode en)
        : base(49, en)
    {
    }
}

/**
 * skip delay quest
 */
public class SkipDelayQuestRequest : Request
{
    /// <summary>
    /// Same layout as RefreshDelayQuestRequest, with cash at 0 and the quest line at 1, but command
    /// 50 instead of 49.
    /// </summary>
    public const int _CASH = 0; 
    public const int _QUEST_LINE = 1; 

    public SkipDelayQuestRequest(FBEncode en)
        : base(50, en)
    {
    }
}

/**
 * do delay quest 
 */
public class DoDelayQuestRequest : Request
{
    /// <summary>
    /// The quest line moves to key 2 here, after the staff and quest group keys; refresh and skip
    /// keep it at key 1.
    /// </summary>
    public const int _STAFF = 0; 
    public const int _QUEST_GROUP = 1; 
    public const int _QUEST_LINE = 2; 

    public DoDelayQuestRequest(FBEncode en)
        : base(48, en)
    {
    }
}

public class DoDelayQuestResponse : MsgReceiveResponse
{
    public const int _REWARD = 0;

    public DoDelayQuestResponse()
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

public class BuyVipItemRequest : Request
{
    /// <summary>
    /// Command 58 with the shop entry at key 0 and cash at key 1, and no quantity key.
    /// </summary>
    public const int _SHOP_ID = 0; 
    public const int _CASH = 1;

    public BuyVipItemRequest(FBEncode en)
        : base(58, en)
    {

    }
}
public class UseItemRequest : Request
{
    public const int _ITEM_ID = 0; 
    /// <summary>
    /// The quantity sits at key 2 after the option key; LmcUseItemRequest has the same first two
    /// keys but no quantity.
    /// </summary>
    public const int _OPTION = 1; 
    public const int _QUANTITY = 2;

    public UseItemRequest(FBEncode en)
        : base(57, en)
    {

    }
}

public class UseItemResponse : MsgReceiveResponse
{
    public const int _REWARD = 0;

    public UseItemResponse()
    {

        
    }

    public GiftPack Reward { get; private set; }   

    public override void DecodeMsg(MsgDecode de)
    {

        base.DecodeMsg(de);
        if (Success)
        {

            // Unlike the other reward responses here, a null sub-message is checked for, and
            // Reward is then left null instead of being created.
            MsgDecode _reward = de.getBinary(_REWARD);
            if (_reward != null)
            {

                Reward = new GiftPack();
                Reward.Sync(_reward);
            }
        }
    }
}

public class BuyCommomShopRequest : Request
{
    public const int _SHOP_ID = 0; 
    public const int _QUANTITY = 1; 
    public const int _CASH = 2;

    public enum BSK
    {
        /// <summary>
        /// BSK renames the keys: COUNT is _QUANTITY (1) and COST_CASH is _CASH (2).
        /// </summary>
        SHOP_ID = _SHOP_ID,
        COUNT = _QUANTITY,
        COST_CASH = _CASH,
    }

    public BuyCommomShopRequest(FBEncode en)
        : base(60, en)
    {

    }
}

public class BuyCommomShopResponse : MsgReceiveResponse
{
    public const int _REWARD = 0;

    public BuyCommomShopResponse()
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
public class BuyHeroExpRequest : Request
{
    public const int _SHOP_ID = 0; 
    public const int _CASH = 1; 
    public const int _HERO = 2; 

    public enum BSK
    {
        /// <summary>
        /// Buying hero exp names the target hero at key 2, next to the shop entry and the cash
        /// cost.
        /// </summary>
        ITEM_SHOP_ID = _SHOP_ID,
        COST_CASH = _CASH,
        HERO_ID = _HERO,
    }

    public BuyHeroExpRequest(FBEncode en)
        : base(74, en)
    {

    }
}
