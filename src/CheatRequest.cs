/*
 * Request sent as command 32 with a single field, the cheat command at key 0.
 */
using UnityEngine;

public class CheatRequest : Request
{
    public const int CHEAT_CMD = 0;

    public CheatRequest(FBEncode en) : base(32, en)
    {
    }
}
