/// <summary>
/// Builds outgoing request bytes. With an encoder, Create adds session, request id and command
/// under keys 126, 125 and 127, the same numbers NetMessage reads, and ToArray serializes it.
/// Without one, a fixed byte array is returned.
/// </summary>
public class NetRequest {
    FBEncode en;
    byte[] bytes;
    NetRequest(FBEncode en, byte[] bytes) {
        this.en = en;
        this.bytes = bytes;
    }
    public byte[] ToArray() {
        if(en == null) {
            return bytes;
        }
        return en.toByteArray();
    }

    public static NetRequest Create(long requestId, string Session, Request request) {
        byte[] bytes = null;
        if(request.Data != null) {
            var fd = request.Data;
            // These adds go into the caller's own encoder object.
            fd.addString(126, Session);
            fd.addLong(125, requestId);
            fd.addInt(127, request.cmd);
        } else {
            // Example: cmd 3 with no data gives the bytes {1, 1, 1}.
            bytes = new byte[request.cmd];
            for(int i = 0; i < bytes.Length; i++) {
                bytes[i] = 1;
            }
        }
        NetRequest req = new NetRequest(request.Data, bytes);
        return req;
    }
}
