/*
 * Builds KingdomInfo records by hand in a memory stream, reads them back with KingdomInfo.ReadAll
 * and checks every field. The writers follow the layout the reader expects: ints as four bytes
 * with the high byte first, strings as a two-byte big-endian byte length followed by UTF-8 bytes,
 * and arrays as a one-byte count followed by ints. Records are written back to back, and ReadAll
 * reads until the stream ends.
 */
using System.IO;
using System.Text;
using Xunit;

public class TableTests {
    /// <summary>
    /// For example, 300 is written as 00 00 01 2C.
    /// </summary>
    static void Int(MemoryStream s, int v) {
        s.WriteByte((byte)(v >> 24));
        s.WriteByte((byte)(v >> 16));
        s.WriteByte((byte)(v >> 8));
        s.WriteByte((byte)v);
    }

    static void Str(MemoryStream s, string v) {
        byte[] b = Encoding.UTF8.GetBytes(v);
        // The length counts bytes, not characters, so "Độc lập" is 7 characters but 12 bytes.
        s.WriteByte((byte)(b.Length >> 8));
        s.WriteByte((byte)b.Length);
        s.Write(b, 0, b.Length);
    }

    static void Arr(MemoryStream s, params int[] v) {
        // The count is one byte, so an array written here can hold at most 255 items.
        s.WriteByte((byte)v.Length);
        foreach (int x in v) {
            Int(s, x);
        }
    }

    static void Kingdom(MemoryStream s, int id, string name, int capital, int leader, int[] bonusIds) {
        Int(s, id);
        Str(s, name);
        Str(s, "Intro " + id);
        Str(s, "");
        Int(s, capital);
        Int(s, leader);
        // Map is written as 100 + id, so kingdom 1 reads back 101.
        Int(s, 100 + id);
        Arr(s, leader);      // ThuocTuong
        Arr(s);              // ExcludeHeroes: count 0
        Arr(s, 1, 2, 3);     // TutorRecruit
        Arr(s, bonusIds);    // BonusIds
        Arr(s, 10, -20);     // BonusValues
        Arr(s, 2);           // SoldierBonus
        Int(s, 7);           // TutorCastle
    }

    [Fact]
    public void KingdomInfoReadAllReadsBigEndianRecordsUntilEndOfStream() {
        var s = new MemoryStream();
        Kingdom(s, 1, "Kingdom of the North", 1, 1, new[] { 1 });
        Kingdom(s, 6, "Độc lập", 6, 300, new int[0]);

        KingdomInfo.ReadAll(new WagBinaryReader(new MemoryStream(s.ToArray())));

        Assert.Equal(2, KingdomInfo.mapInfo.Count);
        KingdomInfo k1 = KingdomInfo.mapInfo[1];
        Assert.Equal(1, k1.id);
        Assert.Equal("Kingdom of the North", k1.Name);
        Assert.Equal("Intro 1", k1.Intro);
        Assert.Equal(string.Empty, k1.BonusDescription);
        Assert.Equal(1, k1.Capital);
        Assert.Equal(1, k1.Leader);
        Assert.Equal(101, k1.Map);
        Assert.Equal(new[] { 1 }, k1.ThuocTuong);
        // An array with count 0 reads back as null, not as an empty array; k6's BonusIds shows the
        // same.
        Assert.Null(k1.ExcludeHeroes);
        Assert.Equal(new[] { 1, 2, 3 }, k1.TutorRecruit);
        Assert.Equal(new[] { 1 }, k1.BonusIds);
        Assert.Equal(new[] { 10, -20 }, k1.BonusValues);
        Assert.Equal(new[] { 2 }, k1.SoldierBonus);
        Assert.Equal(7, k1.TutorCastle);

        KingdomInfo k6 = KingdomInfo.mapInfo[6];
        Assert.Equal("Độc lập", k6.Name);
        Assert.Equal(300, k6.Leader);
        Assert.Null(k6.BonusIds);
        Assert.Equal(7, k6.TutorCastle);

        // Reading an empty stream leaves mapInfo empty, so ReadAll drops the entries from the
        // earlier read.
        KingdomInfo.ReadAll(new WagBinaryReader(new MemoryStream(new byte[0])));
        Assert.Empty(KingdomInfo.mapInfo);
    }
}
