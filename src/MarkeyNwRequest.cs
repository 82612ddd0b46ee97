/*
 * Donation, shop and research requests on commands 228 to 230. The shop response builds a new
 * GiftPack from the binary at key 0 when Success is true, and otherwise leaves Reward unset.
 */
using UnityEngine;

public class DonationRequest : Request
{
    public const int _DONATION_ID = 0; 

    public DonationRequest(FBEncode en)
        : base(228, en)
    {
    }
}

public class ShoppingRequest : Request
{
    public const int _SHOP_ID = 0; 
    /// <summary>
    /// The shop purchase sends only the shop entry id and the quantity, with no cash key.
    /// </summary>
    public const int _QUANTITY = 1; 

    public ShoppingRequest(FBEncode en)
        : base(229, en)
    {
    }
}

public class ShoppingResponse : MsgReceiveResponse
{
    public const int _REWARD = 0;

    public ShoppingResponse()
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

public class LmResearchRequest : Request
{
    public const int _LM_RESEARCH_TYPE = 0; 
    public const int _INCREASE_EXP = 1; 

    public LmResearchRequest(FBEncode en)
        : base(230, en)
    {
    }
}
