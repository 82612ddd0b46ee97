/*
 * Checks the message codec end to end: FBEncode writes numbered fields, NetworkSend frames a
 * NetRequest into bytes, and NetworkReceiver splits those bytes back into MsgDecode messages whose
 * fields read back by number. The Decode helpers skip framing and read a raw payload directly.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

public class NetCodecTests {
    static MsgDecode Decode(byte[] payload) {
        var stream = new MemoryStream(payload);
        var decoder = new MsgDecode();
        // The decoder reads the whole payload from offset 0. The assertion makes a failed decode
        // stop the test here rather than show up later as a wrong field value.
        Assert.True(decoder.decode(stream, new WagBinaryReader(stream), 0, payload.Length));
        return decoder;
    }

    static MsgDecode Decode(FBEncode en) {
        return Decode(en.toByteArray());
    }

    [Fact]
    public void LongReadsBack() {
        var en = new FBEncode();
        en.addLong(1, 1234567890123L);
        en.addLong(2, -5L);
        var de = Decode(en);
        Assert.Equal(1234567890123L, de.getLong(1));
        Assert.Equal(-5L, de.getLong(2));
    }

    [Fact]
    public void RequestIsFramedAndReceivedWithItsHeader() {
        var data = new FBEncode();
        data.addInt(0, 42);
        var bytes = NetworkSend.CreateSendBytes(NetRequest.Create(77L, "session-1", new Request(5, data)));
        var msgs = new List<MsgDecode>();
        new NetworkReceiver().Receive(bytes, 0, bytes.Length, msgs);
        var de = Assert.Single(msgs);
        Assert.Equal(42, de.getInt(0));
        // The header travels as extra fields beside the caller's own: 126 carries the session
        // string, 125 the long passed first to Create, and 127 the request number.
        Assert.Equal("session-1", de.getString(126));
        Assert.Equal(77L, de.getLong(125));
        Assert.Equal(5, de.getInt(127));
    }

    [Fact]
    public void LongRequestUsesTwoByteLength() {
        var data = new FBEncode();
        data.addString(1, new string('x', 1000));
        var bytes = NetworkSend.CreateSendBytes(NetRequest.Create(1L, "s", new Request(9, data)));
        Assert.Equal(2, bytes[0]);
        var msgs = new List<MsgDecode>();
        new NetworkReceiver().Receive(bytes, 0, bytes.Length, msgs);
        Assert.Equal(new string('x', 1000), Assert.Single(msgs).getString(1));
    }

    [Fact]
    public void HeartbeatIsThreeOnesReadAsOneTrueField() {
        var payload = NetRequest.Create(1L, "s", new Request(3, null)).ToArray();
        Assert.Equal(new byte[] { 1, 1, 1 }, payload);
        Assert.True(Decode(payload).getBoolean(1));
    }
}
