using System.Collections.Generic;
using System.Text;

public class AttibuteId

{
	public const int _STRENGTH = 1;	//speed
	public const int _AGILITY = 2;	//Luc Dinh
	public const int _INTELLIGENCE = 3;	//Than tho
	public const int _SOLDIERS = 4;	//So luong binh linh
	public const int _HEAL = 5;	//Heal
	public const int _NE_TRANH = 6;	//Ne Tranh
	public const int _CHINH_XAC = 7;	//Chinh xac
	public const int _DEF_CHIEN_PHAP = 8;	//Phong ngu chien phap
	public const int _DEF_MUU_LUOC = 9;	//Phong ngu muu luoc
	public const int _CHIEN_PHAP = 10;	//Chien Phap
	public const int _MUU_LUOC = 11;	//Muu Luoc
	public const int _GIAP_CHIEN = 12;	//Giap chien
	public const int _SKILL_LEVEL = 13;	//Skill level item
	public const int _BINH_LUC = 14;	//Sức chiến đấu anh hùng
}

public class AttibuteInfo
{
	public int id;	//ID
	public string Name;	//Name

	// Config file name: AttibuteInfo.xml;

	public static Dictionary<int, AttibuteInfo> mapInfo;
	public static string GetFilename()
	{
		return "AttibuteInfo";
	}

	/// <summary>
	/// Reads id and record pairs until no data remains. A later duplicate id replaces the earlier
	/// one.
	/// </summary>
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, AttibuteInfo>();

		while (data.available() > 0) 
		{
			int _id = data.ReadInt32BE();
			mapInfo[_id] = Read(_id, data);
		}
	}

	/// <summary>
	/// A record here holds only the id and a name string.
	/// </summary>
	public static AttibuteInfo Read(int id, WagBinaryReader input)
	{
		AttibuteInfo item = new AttibuteInfo();
		 item.id = id;
		 item.Name = ReadString(input);
		 return item;
	}

	/// <summary>
	/// A big-endian two-byte byte count is followed by UTF-8 text. A count of zero or less returns
	/// an empty string without reading further.
	/// </summary>
	private static string ReadString(WagBinaryReader input){
		int length = input.ReadInt16BE ();
		if (length <= 0) {
			return string.Empty;
		}
		byte[] strBytes = input.ReadBytes (length);
		return Encoding.UTF8.GetString (strBytes, 0, strBytes.Length);
	}
}
