using System.Collections.Generic;
using System.IO;
using Xunit;

public class NetCodecTests {
    static MsgDecode Decode(byte[] payload) {
        var stream = new MemoryStream(payload);
        var decoder = new MsgDecode();
        Assert.True(decoder.decode(stream, new WagBinaryReader(stream), 0, payload.Length));
        return decoder;
    }

    static MsgDecode Decode(FBEncode en) {
        return Decode(en.toByteArray());
    }

    [Fact]
    public void IntReadsBack() {
        var en = new FBEncode();
        en.addInt(1, 300);
        en.addInt(2, -7);
        en.addInt(3, int.MinValue);
        var de = Decode(en);
        Assert.Equal(300, de.getInt(1));
        Assert.Equal(-7, de.getInt(2));
        Assert.Equal(int.MinValue, de.getInt(3));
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
    public void BooleanReadsBack() {
        var en = new FBEncode();
        en.addBoolean(4, true);
        en.addBoolean(5, false);
        var de = Decode(en);
        Assert.True(de.getBoolean(4));
        Assert.False(de.getBoolean(5));
    }

    [Fact]
    public void StringReadsBackWithNonAsciiText() {
        var en = new FBEncode();
        en.addString(1, "abc");
        en.addString(2, "Thành Đô ✓ \U0001F600");
        var de = Decode(en);
        Assert.Equal("abc", de.getString(1));
        Assert.Equal("Thành Đô ✓ \U0001F600", de.getString(2));
    }

    [Fact]
    public void NullStringReadsBackAsNull() {
        var en = new FBEncode();
        en.addString(1, null);
        en.addInt(2, 9);
        var de = Decode(en);
        Assert.Null(de.getString(1));
        Assert.Equal(9, de.getInt(2));
    }

    [Fact]
    public void IntArrayReadsBack() {
        var en = new FBEncode();
        en.addArrayInt(3, new int[] { 0, 1, -1, 100000, int.MinValue });
        Assert.Equal(new int[] { 0, 1, -1, 100000, int.MinValue }, Decode(en).getArrayInt(3));
    }

    [Fact]
    public void StringArrayReadsBack() {
        var en = new FBEncode();
        en.addArrayString(0, new string[] { "a", "Hà Nội" });
        Assert.Equal(new string[] { "a", "Hà Nội" }, Decode(en).getArrayString(0));
    }

    [Fact]
    public void AddingAKeyAgainReplacesItsValue() {
        var en = new FBEncode();
        en.addInt(1, 5);
        en.addInt(1, 6);
        Assert.Equal(6, Decode(en).getInt(1));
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
