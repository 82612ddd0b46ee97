/*
 * Requests and responses for equipment, gem and seal operations. Each request subclass only fixes
 * a command number and names its field keys; the caller writes the fields into the FBEncode. Each
 * response subclass runs the base decoding first and reads its own fields only when Success is
 * true. When Success is false, its properties keep their defaults (false, 0 or null on a new
 * object).
 */
using UnityEngine;

public class UnlockSocketRequest : Request
{
    /// <summary>
    /// Key numbers are local to each request, so the same name can sit under different keys in
    /// different classes: _HERO_ID is 2 here but 1 in BreakdownRequest.
    /// </summary>
    public const int _CLOTHES_ID = 0; 
    public const int _SOCKET_ID = 1; 
    public const int _HERO_ID = 2; 

    public UnlockSocketRequest(FBEncode en)
        : base(18, en)
    {

    }
}

public class PlaceGemRequest : Request
{
    /// <summary>
    /// Unlike most requests here, the gem id comes first at key 0 and the clothes id follows at key
    /// 1.
    /// </summary>
    public const int _GEM_ID = 0; 

    public const int _CLOTHES_ID = 1; 

    public const int _HERO_ID = 2; 
    public const int _SOCKET_ID = 3; 

    public PlaceGemRequest(FBEncode en)
        : base(23, en)
    {

    }
}

/// <summary>
/// Sent as command 19. LevelupRequest further down differs from this name only in case, and it uses
/// command 224 with a different key layout.
/// </summary>
public class LevelUpRequest : Request
{
    public const int _CLOTHES_ID = 0; 
    public const int _UP_TO_LEVEL = 1; 
    public const int _HERO_ID = 2; 

    public LevelUpRequest(FBEncode en)
        : base(19, en)
    {

    }
}
public class EnhanceQualityRequest : Request
{
    public const int _CLOTHES_ID = 0; 
    public const int _UP_TO_QUALITY = 1; 
    public const int _HERO_ID = 2; 

    public EnhanceQualityRequest(FBEncode en)
        : base(22, en)
    {

    }
}
public class PromoteRequest : Request
{
    public const int _CLOTHES_ID = 0; 
    public const int _UP_TO_STAR = 1; 
    public const int _HERO_ID = 2; 

    public PromoteRequest(FBEncode en)
        : base(20, en)
    {

    }
}
public class BreakdownRequest : Request
{
    public const int _CLOTHES_ID = 0; 
    public const int _HERO_ID = 1; 

    public BreakdownRequest(FBEncode en)
        : base(21, en)
    {

    }
}
public class UseClothesRequest : Request
{
    public const int _CLOTHES_ID = 0; 
    public const int _HERO_ID = 1; 
    public const int _IS_REMOVE = 2; 

    public UseClothesRequest(FBEncode en)
        : base(24, en)
    {

    }
}
public class DeleteInventoryRequest : Request
{
    /// <summary>
    /// The item is addressed by the pair of keys _TYPE and _ID, with the amount under _QUANTITY.
    /// </summary>
    public const int _TYPE = 0; 
    public const int _ID = 1; 
    public const int _QUANTITY = 2;

    public DeleteInventoryRequest(FBEncode en)
        : base(54, en)
    {

    }
}

public class ExtendInventoryRequest : Request
{
    public const int _TYPE = 0; 
    public const int _CASH = 1; 

    public ExtendInventoryRequest(FBEncode en)
        : base(55, en)
    {

    }
}

public class LevelUpGemRequest : Request
{
    public const int _MATERIAL_GEM_ID = 0; 
    public const int _QUANTITY = 1; 
    public const int _HERO_ID = 2; 
    public const int _CLOTHES_ID = 3; 

    public LevelUpGemRequest(FBEncode en)
        : base(56, en)
    {

    }
}

public class BreakthroughRequest : Request
{
    public const int _CLOTHES = 0; 
    public const int _MATERIAL = 1; 
    public const int _HERO = 2; 

    public BreakthroughRequest(FBEncode en)
        : base(130, en)
    {

    }
}

/// <summary>
/// Nine keys, 0 through 8. Option 1 uses two keys (3 and 4), options 2 to 4 use one key each (5, 6
/// and 7), and the cash amount comes last at key 8.
/// </summary>
public class DacCheRequest : Request
{
    public const int CLOTHES_ID = 0; 
    public const int _HERO_ID = 1; 
    public const int _NEED_TINH_SA = 2; 
    public const int _OP_1_SPECIFIC_HERO_ID = 3; 
    public const int _OP_1_IS_KEEP_HERO = 4; 
    public const int _OP_2_IS_KEEP_EFF_TYPE_ONLY = 5; 
    public const int _OP_3_IS_KEEP_EFF_TYPE_AND_VALUE = 6; 
    public const int _OP_4_IS_100_SUCCESS = 7; 
    public const int _CASH = 8;

    public DacCheRequest(FBEncode en)
        : base(222, en)
    {

    }
}

public class DacCheResponse : MsgReceiveResponse
{
    public const int _IS_SUCCESS = 0;

    public DacCheResponse()
    {

        
    }

    /// <summary>
    /// Distinct from Success: Success comes from the base decoding, while this is the boolean the
    /// server sent at key 0, read only once Success is true.
    /// </summary>
    public bool IsActionSuccess { get; private set; }   

    public override void DecodeMsg(MsgDecode de)
    {

        base.DecodeMsg(de);
        if (Success)
        {

            IsActionSuccess = de.getBoolean(_IS_SUCCESS);
        }
    }
}

/// <summary>
/// Command 223 reuses the clothes and hero keys of DacCheRequest and adds the _APPLY_NEW flag at
/// key 2.
/// </summary>
public class DacCheConfirmRequest : Request
{
    public const int CLOTHES_ID = 0; 
    public const int _HERO_ID = 1; 
    public const int _APPLY_NEW = 2; 

    public DacCheConfirmRequest(FBEncode en)
        : base(223, en)
    {

    }
}

public class LevelupRequest : Request
{
    public const int CLOTHES_ID = 0; 
    public const int _HERO_ID = 1; 

    public LevelupRequest(FBEncode en)
        : base(224, en)
    {

    }
}

public class ReviewLevelupRequest : Request
{
    public const int CLOTHES_ID = 0; 
    public const int _HERO_ID = 1; 

    public ReviewLevelupRequest(FBEncode en)
        : base(225, en)
    {

    }
}

public class ReviewLevelUpResponse : MsgReceiveResponse
{
    public const int _PER_EFFECT_WITH_HERO = 0; 
    public const int _PER_EFFECT_WITHOUT_HERO = 1;

    public ReviewLevelUpResponse()
    {

        
    }

    /// <summary>
    /// Both values are ints read from keys 0 and 1, and both stay 0 when Success is false.
    /// </summary>
    public int PerEffectHero { get; private set; }   
    public int PerEffectNoHero { get; private set; }    

    public override void DecodeMsg(MsgDecode de)
    {

        base.DecodeMsg(de);
        if (Success)
        {

            PerEffectHero = de.getInt(_PER_EFFECT_WITH_HERO);
            PerEffectNoHero = de.getInt(_PER_EFFECT_WITHOUT_HERO);
        }
    }
}

public class ChangeKingdomRequest : Request
{
    public const int _SEAL_ID = 0; 
    public const int _HERO_ID = 1; 
    public const int _CASH = 2;

    public ChangeKingdomRequest(FBEncode en)
        : base(232, en)
    {

    }
}

public class EnhanceSealQualityRequest : Request
{
    public const int _SEAL_ID = 0; 
    public const int _UP_TO_QUALITY = 1; 
    public const int _HERO_ID = 2; 

    public EnhanceSealQualityRequest(FBEncode en)
        : base(234, en)
    {

    }
}

public class FusionSealRequest : Request
{
    public const int _SEAL = 0; 
    public const int _MATERIAL = 1; 
    public const int _UP_TO_QUALITY = 2; 
    public const int _HERO = 3; 

    public FusionSealRequest(FBEncode en)
        : base(235, en)
    {
    }
}

public class FusionSealResponse : MsgReceiveResponse
{
    public const int _NEW_SEAL = 0; 
    
    public const int _NEW_SEAL_ID = 1;
    
    public const int _NEW_HERO_OWNER = 2;
    
    public FusionSealResponse()
    {

        
    }

    public Equipment NewSeal { get; private set; }

    public int NewSealId { get; private set; }

    public int NewSealHeroId { get; private set; }

    public override void DecodeMsg(MsgDecode de)
    {

        base.DecodeMsg(de);
        if (Success)
        {

            // NewSeal is built from an int array read with getArrayInt, not from a binary
            // sub-message as the GiftPack rewards elsewhere are. Its id and owner hero are read
            // separately from keys 1 and 2.
            NewSeal = new Equipment();
            NewSeal.Sync(de.getArrayInt(_NEW_SEAL));
            NewSealId = de.getInt(_NEW_SEAL_ID);
            NewSealHeroId = de.getInt(_NEW_HERO_OWNER);
        }
    }
}

public class LevelUpSealRequest : Request
{
    public const int _SEAL_ID = 0; 
    public const int _HERO_ID = 1; 
    public const int _MATERIAL = 2; 

    public LevelUpSealRequest(FBEncode en)
        : base(233, en)
    {

    }
}

public class EnchantSealRequest : Request
{
    public const int _SEAL_ID = 0; 
    public const int _UP_TO_LEVEL = 1; 
    public const int _HERO_ID = 2; 
    /// <summary>
    /// Keys 3 and 4 carry counts, not flags: how many of each named material this enchant uses.
    /// </summary>
    public const int _USE_NUM_OF_BUA_BINH_AN = 3; 
    public const int _USE_NUM_OF_TINH_THIET = 4;

    public EnchantSealRequest(FBEncode en)
        : base(238, en)
    {

    }
}

public class EnchantSealResponse : MsgReceiveResponse
{
    public const int _IS_SUCCESS = 0; 
    
    public const int _OLD_LEVEL = 1;
    
    public const int _NEW_LEVEL = 2;

    public EnchantSealResponse()
    {

        
    }

    public bool isSuccess { get; private set; }

    public int oldLevel { get; private set; }

    public int newLevel { get; private set; }

    public override void DecodeMsg(MsgDecode de)
    {

        base.DecodeMsg(de);
        if (Success)
        {

            // isSuccess is the server's outcome at key 0 and is separate from the base Success.
            // oldLevel and newLevel let the caller compare the level before and after.
            isSuccess = de.getBoolean(_IS_SUCCESS);
            oldLevel = de.getInt(_OLD_LEVEL);
            newLevel = de.getInt(_NEW_LEVEL);
        }
    }
}

public class OpenExtraOfSealRequest : Request
{
    public const int _SEAL_ID = 0; 
    public const int _EXTRA_ID = 1; 
    public const int _HERO_ID = 2; 

    public OpenExtraOfSealRequest(FBEncode en)
        : base(236, en)
    {

    }
}

public class ChangeExtraOfSealRequest : Request
{
    public const int _SEAL_ID = 0; 
    public const int _EXTRA_ID = 1; 
    public const int _HERO_ID = 2; 
    public const int _CASH = 3; 
    /// <summary>
    /// Keys 4 to 6 hold one flag per row, so each of the three rows is kept or not independently.
    /// </summary>
    public const int _KEEP_ROW_1 = 4; 
    public const int _KEEP_ROW_2 = 5; 
    public const int _KEEP_ROW_3 = 6;

    public ChangeExtraOfSealRequest(FBEncode en)
        : base(237, en)
    {

    }
}
