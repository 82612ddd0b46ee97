/*
 * Loads the CommomGift table into the static mapInfo dictionary keyed by id. Each record is a
 * length-prefixed UTF-8 Title, a Gift table of integer rows, a big-endian 32-bit Source and a
 * UTF-8 Des, read in that order.
 */
using System.Collections.Generic;
using System.Text;

public class CommomGiftInfo{
	public int id;
	public string Title;
	public int[][] Gift;
	public int Source;
	public string Des;

	public static Dictionary<int, CommomGiftInfo> mapInfo;
	
	public static string GetFilename(){
		return "CommomGiftInfo";
	}
	
	public static void ReadAll(WagBinaryReader data){
		mapInfo = new Dictionary<int, CommomGiftInfo>();
		while (data.available () > 0) {
			int key = data.ReadInt32BE();
			mapInfo[key] = CommomGiftInfo.Read(key, data);
		}
	}
	
	public static CommomGiftInfo Read(int id, WagBinaryReader input) {
		CommomGiftInfo data = new CommomGiftInfo();
		data.id = id;
		
		data.Title = ReadString(input);
		data.Gift = ReadArrayIntX2(input);
		data.Source = input.ReadInt32BE();
		data.Des = ReadString(input);
		
		return data;
	}
	/// <summary>
	/// The outer count is one byte, and each row comes from ReadArrayInt, so rows may differ in
	/// length or be null. For 2 rows of 3 and 2 items this reads 1 + (1+12) + (1+8) = 23 bytes.
	/// </summary>
	private static int[][] ReadArrayIntX2(WagBinaryReader input){
		int length = input.ReadByte();
		// Zero rows leaves Gift null.
		if (length == 0)
			return null;
		
		int[][] data = new int[length][];
		for (int i = 0; i < length; ++i) {
			data[i] = ReadArrayInt(input);
		}
		return data;
	}	
	private static int[] ReadArrayInt(WagBinaryReader input){
		int length = input.ReadByte();
		if (length == 0)
			return null;
		
		int[] data = new int[length];
		for (int i = 0; i < length; ++i) {
			data[i] = input.ReadInt32BE();
		}
		return data;
	}
	private static string ReadString(WagBinaryReader input) {
		int length = input.ReadInt16BE();
		if (length <= 0)
			return string.Empty;
		byte[] bytes = input.ReadBytes(length);
		return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
	}
	
}
