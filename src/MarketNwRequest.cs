/*
 * Market requests and the fetch response. FetchFromMarketResponse decodes the record list, two int
 * summaries and the board size, and only when Success is true.
 */
using UnityEngine;

public class FetchFromMarketRequest : Request
{
    /// <summary>
    /// Keys here start at 1, so no field is sent at key 0. The BSK names differ from the constant
    /// names: BSK.EQUIP_KIND is _GROUP (1) and BSK.REFRESH is _GET_SUMMARY_2 (6).
    /// </summary>
    public const int _GROUP = 1;
    public const int _BOARD = 2;
    public const int _GET_GROUP_COUNT = 3;
    public const int _PAGE_NUM = 4;
    public const int _PAGE_SIZE = 5;
    public const int _GET_SUMMARY_2 = 6;

    public enum BSK
    {
        EQUIP_KIND = _GROUP,
        EQUIP_TYPE = _BOARD,
        TEMP_MARKET = _GET_GROUP_COUNT,
        PAGE_NUM = _PAGE_NUM,
        PAGE_SIZE = _PAGE_SIZE,
        REFRESH = _GET_SUMMARY_2,
    }

    public FetchFromMarketRequest(FBEncode en)
        : base(63, en)
    {

    }
}

public class FetchFromMarketResponse : MsgReceiveResponse
{
    public const int _LIST_RECORD = 0; 
    public const int _SUMMARY = 1; 
    public const int _BOARD_SIZE = 2;
    public const int _SUMMARY_2 = 3;

    public FetchFromMarketResponse()
    {

    }

    public SyncArrayObject<TradeRecord> Records { get; private set; }
    public SyncArrayPrimive<int> Summary { get; private set; }
    public int BoardSize { get; private set; }
    public SyncArrayPrimive<int> Summary2 { get; private set; }

    public override void DecodeMsg(MsgDecode de)
    {

        base.DecodeMsg(de);
        if (Success)
        {
            // Each wrapper is created fresh and filled from its key: records from a binary array
            // at key 0, summaries from int arrays at keys 1 and 3, and the board size from the int
            // at key 2.
            Records = new SyncArrayObject<TradeRecord>();
            Records.Sync(de.getArrayBinary(_LIST_RECORD));
            Summary = new SyncArrayPrimive<int>();
            Summary.Sync(de.getArrayInt(_SUMMARY));
            BoardSize = de.getInt(_BOARD_SIZE);
            Summary2 = new SyncArrayPrimive<int>();
            Summary2.Sync(de.getArrayInt(_SUMMARY_2));
        }
    }
}

public class AddToMarketRequest : Request
{
    public const int _CLOTHES_ID = 0; 
    public const int _PRICE = 1; 

    public enum BSK
    {
        EQUIP_ID = _CLOTHES_ID,
        CASH = _PRICE,
    }

    public AddToMarketRequest(FBEncode en)
        : base(61, en)
    {

    }
}
