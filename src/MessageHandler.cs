/// <summary>
/// Passes each SyncData entry, nulls included, to onSyncModel, then builds a T, fills it through
/// Init, and hands it to onHandleMsg. Either callback may be unset. The built T is returned either
/// way.
/// </summary>
public class MessageHandler<T> : MsgReceiveHandler 
    where T : MsgReceiveResponse, new() {

    public delegate void OnHandleMsg(T msg);
    public delegate void OnSyncModel(MsgDecode de);
    public OnHandleMsg onHandleMsg;
    public OnSyncModel onSyncModel;

    public MsgReceiveResponse HandleMsgReceive(NetMessage netMessage) {
        if(netMessage.SyncData != null && netMessage.SyncData.Length > 0){
            for(int i = 0, c = netMessage.SyncData.Length;i<c;i++){
                MsgDecode de = netMessage.SyncData[i];
                if(onSyncModel != null){
                    onSyncModel(de);
                }
            }
        }
        // onSyncModel has run for every sync entry before Init and onHandleMsg see the message.
        var msg = new T();
        msg.Init(netMessage);
        if(onHandleMsg != null) {
            onHandleMsg(msg);
        }
        return msg;
    }
}
