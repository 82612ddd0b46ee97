/// <summary>
/// Base for typed responses: Init stores the NetMessage and passes its MsgData to the virtual
/// DecodeMsg, which subclasses override to read their fields.
/// </summary>
public class MsgReceiveResponse {
    public MsgReceiveResponse(){}
    public NetMessage NetMsg {get;private set;}
    public bool Success {
        get {
            if(NetMsg == null) {
                return false;
            }
            return NetMsg.Status == 0;
        }
    }
    public void Init(NetMessage netMsg) {
        this.NetMsg = netMsg;
        DecodeMsg(netMsg.MsgData);
    }

    public virtual void DecodeMsg(MsgDecode de) { } 
}
