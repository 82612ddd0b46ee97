/*
 * Loads the clothes kind table into the static mapInfo dictionary keyed by kind id. Each record is
 * a length-prefixed UTF-8 name followed by a byte-counted list of big-endian 32-bit integers kept
 * in Set.
 */
using System.Collections.Generic;
using System.Text;

public class ClothesKindInfo{
	/// <summary>
	/// Equipment slots by the names of this table (ClothesType numbering).
	/// </summary>
	public class ClothesKind{
		public const int HELMET = ClothesType.HELMET;
		public const int ARMOR = ClothesType.ARMOR;
		public const int WEAPON = ClothesType.WEAPON;
		public const int RADING = ClothesType.RIDING;
		public const int GLOVES = ClothesType.GLOVES;
		public const int PANTS = ClothesType.BOOTS;
	}

	public int id;
	public string Name;
	public int[] Set;

	public static Dictionary<int, ClothesKindInfo> mapInfo;
	
	public static string GetFilename(){
		return "ClothesKindInfo";
	}
	
	public static void ReadAll(WagBinaryReader data){
		// A fresh dictionary on each call; mapInfo is null before the first call, and a later
		// duplicate key overwrites the earlier one.
		mapInfo = new Dictionary<int, ClothesKindInfo>();
		while (data.available () > 0) {
			int key = data.ReadInt32BE();
			mapInfo[key] = ClothesKindInfo.Read(key, data);
		}
	}
	
	public static ClothesKindInfo Read(int id, WagBinaryReader input) {
		ClothesKindInfo data = new ClothesKindInfo();
		data.id = id;
		
		data.Name = ReadString(input);
		data.Set = ReadArrayInt(input);
		
		return data;
	}
	private static int[] ReadArrayInt(WagBinaryReader input){
		// A one-byte count comes first, so count 3 reads twelve more bytes. Zero gives null rather
		// than an empty array, so Set must be null-checked.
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
