/*
 * Names tile kinds with codes 1 to 8 and loads a lookup from type id to name. After each id,
 * TileTypeInfo.Read consumes only a length-prefixed UTF-8 string, so a record is just an id and a
 * name.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class TileType
{
	//锶阶拥
	public const int TT_Base_A = 1;
	//露猴
	public const int TT_Base_B = 2;
	//路
	public const int TT_Road = 3;
	//LBoss
	public const int TT_Big_Boss = 4;
	//CBoss
	public const int TT_Small_Boss = 5;
	//钻拔
	public const int TT_Large_Castle = 6;
	//锶拔
	public const int TT_Normal_Castle = 7;
	//诺拔
	public const int TT_Small_Castle = 8;
	
	public TileType()
	{}
};

public class TileTypeInfo
{
	public int id;
	public string Name;

	public TileTypeInfo()
	{
	}
	
	public static Dictionary<int, TileTypeInfo> mapInfo;
	public static string GetFilename()
	{
		return "TileTypeInfo";
	}
	
	public static void  ReadAll(WagBinaryReader data)
	{	
		mapInfo = new Dictionary<int, TileTypeInfo>();
		while (data.available() > 0) {
			//频ID
			int coltmp_id = 0;
			coltmp_id = data.ReadInt32BE();
			
			// A repeated id replaces the earlier name.
			mapInfo[coltmp_id] = TileTypeInfo.Read(coltmp_id, data);
		}
	}
	
	public static TileTypeInfo Read(int id, WagBinaryReader input)
	{
		TileTypeInfo info = new TileTypeInfo();	
		info.id = id;
		info.Name = ReadString (input);
		return info;
	}
	
	private static string ReadString(WagBinaryReader input)
	{
		// Zero or a negative length gives an empty string with no bytes consumed.
		int len = input.ReadInt16BE();
		if (len <= 0)
			return string.Empty;
		
		byte[] bytes = input.ReadBytes(len);
		return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
	}
}
