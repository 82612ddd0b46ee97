/*
 * Loads the clothes table from a binary stream into the static mapInfo dictionary, keyed by
 * clothes id. ReadAll reads a big-endian 32-bit key, lets Read take that record, and repeats until
 * no bytes remain. Read takes a length-prefixed UTF-8 name, then six big-endian 32-bit integers in
 * field order.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class ClothesInfo{
	// Values of Type: the equipment slots.
	public const int HELMET = ClothesGroup.HELMET;
	public const int ARMOR = ClothesGroup.ARMOR;
	public const int WEAPON = ClothesGroup.WEAPON;
	public const int RIDING = ClothesGroup.RIDING;
	public const int GLOVES = ClothesGroup.GLOVES;
	public const int BOOTS = ClothesGroup.BOOTS;
	/// <summary>
	/// SEAL (6) has no counterpart in ClothesType, which stops at BOOTS (5).
	/// </summary>
	public const int SEAL = ClothesGroup.SEAL;

	public int id;
	public string Name;
	public int Type;
	public int Strength;
	public int Agility;
	public int Intelligence;
	public int Soldiers;
	public int Kind;

	/// <summary>
	/// Null until ReadAll first runs, and each ReadAll replaces it with a new dictionary.
	/// </summary>
	public static Dictionary<int, ClothesInfo> mapInfo;
	
	public static string GetFilename(){
		return "ClothesInfo";
	}
	
	public static void ReadAll(WagBinaryReader data){
		mapInfo = new Dictionary<int, ClothesInfo>();
		while (data.available () > 0) {
			int key = data.ReadInt32BE();
			// Records carry no length of their own, so Read must consume exactly one record or the
			// next key comes from the wrong bytes. A repeated key overwrites the earlier entry.
			mapInfo[key] = ClothesInfo.Read(key, data);
		}
	}
	
	public static ClothesInfo Read(int id, WagBinaryReader input) {
		ClothesInfo data = new ClothesInfo();
		data.id = id;
		
		data.Name = ReadString(input);
		data.Type = input.ReadInt32BE();
		data.Strength = input.ReadInt32BE();
		data.Agility = input.ReadInt32BE();
		data.Intelligence = input.ReadInt32BE();
		data.Soldiers = input.ReadInt32BE();
		data.Kind = input.ReadInt32BE();
		
		return data;
	}
	
	private static string ReadString(WagBinaryReader input) {
		// A two-byte big-endian length: 5 reads the next five bytes as UTF-8, while 0 or a
		// negative value returns an empty string.
		int length = input.ReadInt16BE();
		if (length <= 0)
			return string.Empty;
		byte[] bytes = input.ReadBytes(length);
		return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
	}
	
}
