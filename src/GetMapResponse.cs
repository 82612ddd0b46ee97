/*
 * Response to a map fetch. On Success it keeps the map as an undecoded MsgDecode in Data for the
 * caller to parse, and reads the two castle profit ints from keys 1 and 2.
 */
using UnityEngine;

public class GetMapResponse : MsgReceiveResponse {
    public const int _MAP = 0;
    
    public const int _PROFIT_FROM_CASTLE_A = 1;
    public const int _PROFIT_FROM_CASTLE_B = 2;


    public GetMapResponse()
    {


    }

    public MsgDecode Data { get; private set; }

    public int ProfitA { get; private set; }
    public int ProfitB { get; private set; }

    public override void DecodeMsg(MsgDecode de)
    {

        base.DecodeMsg(de);
        if (Success) {
            Data = de.getBinary(_MAP);
            ProfitA = de.getInt(_PROFIT_FROM_CASTLE_A);
            ProfitB = de.getInt(_PROFIT_FROM_CASTLE_B);
        }
    }
}
