/*
 * Role creation request and response. The response reads the role id and kingdom id directly,
 * without calling the base decoder or checking Success.
 */
using UnityEngine;

public class RoleCreateRequest : Request
{
    public const int ROLE_ID = 0;

    public const int SU_QUAN_ID = 1;

    public RoleCreateRequest(FBEncode en) : base(3, en)
    {

    }
}

public class RoleCreateResponse : MsgReceiveResponse
{
    public const int ROLE_ID = 0;

    public const int SU_QUAN_ID = 1;

    public override void DecodeMsg(MsgDecode de)
    {
        RoleId = de.getString(ROLE_ID);
        KingdomId = de.getInt(SU_QUAN_ID);
    }

    public string RoleId { get; private set; }
    public int KingdomId { get; private set; }
}



/// <summary>
/// Adds nothing to MsgReceiveResponse.
/// </summary>
public class RoleLoadResponse : MsgReceiveResponse
{
}
