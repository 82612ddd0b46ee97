/*
 * Holds numeric action codes and loads per-action records from a binary reader into a static
 * dictionary keyed by id. ReadAll keeps reading while the reader reports bytes available. Each
 * pass reads an id and hands the same reader to Read, which consumes a name and two integers in a
 * fixed order.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class TetFlowerAction
{
	public const int TFA_Attack = 1;
	public const int TFA_Do_Delay_Quest = 2;
	public const int TFA_Do_Guild_Quest = 3;
	public const int TFA_Do_Daily_Quest = 4;
	public const int TFA_Patrol = 5;
	public const int TFA_Win_TDC = 6;
	public const int TFA_Win_LMC = 7;
	public const int TFA_JACKPOT = 8;

	public TetFlowerAction(){}

}

public class TetFlowerActionInfo
{
	public int id;
	public string Name;
	public int Flower;
	public int Max;

	public TetFlowerActionInfo()
	{
	}
	
	public static Dictionary<int, TetFlowerActionInfo> mapInfo;
	public static string GetFilename()
	{
		return "TetFlowerActionInfo";
	}
	
	public static void  ReadAll(WagBinaryReader data)
	{	
		mapInfo = new Dictionary<int, TetFlowerActionInfo>();
		while (data.available() > 0) {
			//频ID
			int coltmp_id = 0;
			coltmp_id = data.ReadInt32BE();
			
			// A repeated id overwrites the earlier record, so the last one in the data wins.
			mapInfo[coltmp_id] = TetFlowerActionInfo.Read(coltmp_id, data);
		}
	}
	
	public static TetFlowerActionInfo Read(int id, WagBinaryReader input)
	{
		TetFlowerActionInfo info = new TetFlowerActionInfo();	
		info.id = id;
		info.Name = ReadString (input);
		info.Flower = input.ReadInt32BE ();
		info.Max = input.ReadInt32BE ();
		return info;
	}
	
	private static string ReadString(WagBinaryReader input)
	{
		// A length of zero or less gives an empty string and reads no bytes; otherwise exactly len
		// bytes are decoded as UTF-8.
		int len = input.ReadInt16BE();
		if (len <= 0)
			return string.Empty;
		
		byte[] bytes = input.ReadBytes(len);
		return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
	}
}
