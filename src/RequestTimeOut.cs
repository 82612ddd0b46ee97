/// <summary>
/// Pairs a receive handler with a float send time, with no logic.
/// </summary>
public class RequestTimeOut {
    public MsgReceiveHandler Handler;
    public float TimeSend;
}
