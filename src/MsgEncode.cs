public class MsgEncode {
    public MsgEncode() {}
}
