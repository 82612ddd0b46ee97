/*
 * Mail requests on commands 42 to 45: send, read, remove and claim a reward. Read and remove share
 * key 1 for the inbox flag, but remove takes a list of message ids at key 0 instead of a single
 * id.
 */
using UnityEngine;

public class SendMsgRequest : Request
{
    public const int _RECEIVER_ID = 0; 
    public const int _TITLE = 1; 
    public const int _CONTENT = 2; 

    public SendMsgRequest(FBEncode en)
        : base(42, en)
    {
    }
}

public class ReadMsgRequest : Request
{
    public const int _MSG_ID = 0;
    public const int _IS_INBOX_MODEL = 1;

    public ReadMsgRequest(FBEncode en)
        : base(43, en)
    {

    }
}

public class RemoveMsgRequest : Request
{
    public const int _LIST_MSG_ID = 0;
    public const int _IS_INBOX_MODEL = 1;

    public RemoveMsgRequest(FBEncode en)
        : base(44, en)
    {
    }
}

public class GetRewardMsgRequest : Request
{
    public const int _MSG_ID = 0;

    public GetRewardMsgRequest(FBEncode en)
        : base(45, en)
    {
    }
}
