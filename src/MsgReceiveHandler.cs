/// <summary>
/// Receiver of one server message: the network clients keep one per request id and per pushed
/// command and hand it the message when it arrives.
/// </summary>
public interface MsgReceiveHandler {
    MsgReceiveResponse HandleMsgReceive(NetMessage netMessage);
}
