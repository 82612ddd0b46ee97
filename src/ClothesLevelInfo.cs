/*
 * Loads the clothes level table into the static mapInfo dictionary keyed by level id. Each record
 * is a length-prefixed UTF-8 name and three big-endian 32-bit integers: NeedGold, SellGold,
 * ReceiveSealExp.
 */
using System.Collections.Generic;
using System.Text;

public class ClothesLevelInfo{
	public int id;
	public string Name;
	public int NeedGold;
	public int SellGold;
	public int ReceiveSealExp;

	public static Dictionary<int, ClothesLevelInfo> mapInfo;
	
	public static string GetFilename(){
		return "ClothesLevelInfo";
	}
	
	public static void ReadAll(WagBinaryReader data){
		// Replaces any earlier table, and mapInfo stays null until this runs.
		mapInfo = new Dictionary<int, ClothesLevelInfo>();
		while (data.available () > 0) {
			int key = data.ReadInt32BE();
			// A key that appears twice keeps only its last record.
			mapInfo[key] = ClothesLevelInfo.Read(key, data);
		}
	}
	
	public static ClothesLevelInfo Read(int id, WagBinaryReader input) {
		ClothesLevelInfo data = new ClothesLevelInfo();
		data.id = id;
		
		data.Name = ReadString(input);
		data.NeedGold = input.ReadInt32BE();
		data.SellGold = input.ReadInt32BE();
		data.ReceiveSealExp = input.ReadInt32BE();
		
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
