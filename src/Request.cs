/// <summary>
/// Holds a command number and an optional encoder, both fixed at construction.
/// </summary>
public class Request {
    public readonly int cmd;
    public Request(int command, FBEncode requestData){
        cmd = command;
        Data = requestData;
    }
    public FBEncode Data {get; private set;}
}
