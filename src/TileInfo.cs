/*
 * Defines integer codes for tiles and loads tile records from a binary reader into a static
 * dictionary. Tile lists 182 codes. The first 91 are seven lettered groups A to G of thirteen
 * consecutive values, numbered 0 to 90; the same groups prefixed TDC follow at 91 to 181.
 * TileInfo.ReadAll reads an id and passes the reader to Read, which pulls the fields one after
 * another. The reader's position after one record is where the next id starts, so any change to
 * field order or kind must match the data exactly.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class Tile
{
	//娉媄镐
	//屑诺撤锶釁褐
	public const int A_1 = 0;
	/// <summary>
	/// Within a group the value is group index times 13 plus the number minus 1. For example, C is
	/// group 2, so C_5 = 2*13 + 4 = 30.
	/// </summary>
	public const int A_2 = 1;
	public const int A_3 = 2;
	public const int A_4 = 3;
	public const int A_5 = 4;
	public const int A_6 = 5;
	public const int A_7 = 6;
	public const int A_8 = 7;
	public const int A_9 = 8;
	public const int A_10 = 9;
	public const int A_11 = 10;
	public const int A_12 = 11;
	public const int A_13 = 12;
	//钻茂诺撤锶釁褐
	public const int B_1 = 13;
	public const int B_2 = 14;
	public const int B_3 = 15;
	public const int B_4 = 16;
	public const int B_5 = 17;
	public const int B_6 = 18;
	public const int B_7 = 19;
	public const int B_8 = 20;
	public const int B_9 = 21;
	public const int B_10 = 22;
	public const int B_11 = 23;
	public const int B_12 = 24;
	public const int B_13 = 25;
	//弄诺撤锶釁褐
	public const int C_1 = 26;
	public const int C_2 = 27;
	public const int C_3 = 28;
	public const int C_4 = 29;
	public const int C_5 = 30;
	public const int C_6 = 31;
	public const int C_7 = 32;
	public const int C_8 = 33;
	public const int C_9 = 34;
	public const int C_10 = 35;
	public const int C_11 = 36;
	public const int C_12 = 37;
	public const int C_13 = 38;
	//露诺撤锶釁褐
	public const int D_1 = 39;
	public const int D_2 = 40;
	public const int D_3 = 41;
	public const int D_4 = 42;
	public const int D_5 = 43;
	public const int D_6 = 44;
	public const int D_7 = 45;
	public const int D_8 = 46;
	public const int D_9 = 47;
	public const int D_10 = 48;
	public const int D_11 = 49;
	public const int D_12 = 50;
	public const int D_13 = 51;
	//路诺撤锶釁褐
	public const int E_1 = 52;
	public const int E_2 = 53;
	public const int E_3 = 54;
	public const int E_4 = 55;
	public const int E_5 = 56;
	public const int E_6 = 57;
	public const int E_7 = 58;
	public const int E_8 = 59;
	public const int E_9 = 60;
	public const int E_10 = 61;
	public const int E_11 = 62;
	public const int E_12 = 63;
	public const int E_13 = 64;
	//《诺撤锶釁褐
	public const int F_1 = 65;
	public const int F_2 = 66;
	public const int F_3 = 67;
	public const int F_4 = 68;
	public const int F_5 = 69;
	public const int F_6 = 70;
	public const int F_7 = 71;
	public const int F_8 = 72;
	public const int F_9 = 73;
	public const int F_10 = 74;
	public const int F_11 = 75;
	public const int F_12 = 76;
	public const int F_13 = 77;
	//客诺撤锶釁褐
	public const int G_1 = 78;
	public const int G_2 = 79;
	public const int G_3 = 80;
	public const int G_4 = 81;
	public const int G_5 = 82;
	public const int G_6 = 83;
	public const int G_7 = 84;
	public const int G_8 = 85;
	public const int G_9 = 86;
	public const int G_10 = 87;
	public const int G_11 = 88;
	public const int G_12 = 89;
	public const int G_13 = 90;
	//田勇虏诺撤锶釁褐
	//娉媄镐
	//屑诺撤锶釁褐
	public const int TDC_A_1 = 91;
	public const int TDC_A_2 = 92;
	public const int TDC_A_3 = 93;
	public const int TDC_A_4 = 94;
	public const int TDC_A_5 = 95;
	public const int TDC_A_6 = 96;
	public const int TDC_A_7 = 97;
	public const int TDC_A_8 = 98;
	public const int TDC_A_9 = 99;
	public const int TDC_A_10 = 100;
	public const int TDC_A_11 = 101;
	public const int TDC_A_12 = 102;
	public const int TDC_A_13 = 103;
	//钻茂诺撤锶釁褐
	public const int TDC_B_1 = 104;
	public const int TDC_B_2 = 105;
	public const int TDC_B_3 = 106;
	public const int TDC_B_4 = 107;
	public const int TDC_B_5 = 108;
	public const int TDC_B_6 = 109;
	public const int TDC_B_7 = 110;
	public const int TDC_B_8 = 111;
	public const int TDC_B_9 = 112;
	public const int TDC_B_10 = 113;
	public const int TDC_B_11 = 114;
	public const int TDC_B_12 = 115;
	public const int TDC_B_13 = 116;
	//弄诺撤锶釁褐
	public const int TDC_C_1 = 117;
	public const int TDC_C_2 = 118;
	public const int TDC_C_3 = 119;
	public const int TDC_C_4 = 120;
	public const int TDC_C_5 = 121;
	public const int TDC_C_6 = 122;
	public const int TDC_C_7 = 123;
	public const int TDC_C_8 = 124;
	public const int TDC_C_9 = 125;
	public const int TDC_C_10 = 126;
	public const int TDC_C_11 = 127;
	public const int TDC_C_12 = 128;
	public const int TDC_C_13 = 129;
	//露诺撤锶釁褐
	public const int TDC_D_1 = 130;
	public const int TDC_D_2 = 131;
	public const int TDC_D_3 = 132;
	public const int TDC_D_4 = 133;
	public const int TDC_D_5 = 134;
	public const int TDC_D_6 = 135;
	public const int TDC_D_7 = 136;
	public const int TDC_D_8 = 137;
	public const int TDC_D_9 = 138;
	public const int TDC_D_10 = 139;
	public const int TDC_D_11 = 140;
	public const int TDC_D_12 = 141;
	public const int TDC_D_13 = 142;
	//路诺撤锶釁褐
	public const int TDC_E_1 = 143;
	public const int TDC_E_2 = 144;
	public const int TDC_E_3 = 145;
	public const int TDC_E_4 = 146;
	public const int TDC_E_5 = 147;
	public const int TDC_E_6 = 148;
	public const int TDC_E_7 = 149;
	public const int TDC_E_8 = 150;
	public const int TDC_E_9 = 151;
	public const int TDC_E_10 = 152;
	public const int TDC_E_11 = 153;
	public const int TDC_E_12 = 154;
	public const int TDC_E_13 = 155;
	//《诺撤锶釁褐
	public const int TDC_F_1 = 156;
	public const int TDC_F_2 = 157;
	public const int TDC_F_3 = 158;
	public const int TDC_F_4 = 159;
	public const int TDC_F_5 = 160;
	public const int TDC_F_6 = 161;
	public const int TDC_F_7 = 162;
	public const int TDC_F_8 = 163;
	public const int TDC_F_9 = 164;
	public const int TDC_F_10 = 165;
	public const int TDC_F_11 = 166;
	public const int TDC_F_12 = 167;
	public const int TDC_F_13 = 168;
	//客诺撤锶釁褐
	public const int TDC_G_1 = 169;
	public const int TDC_G_2 = 170;
	public const int TDC_G_3 = 171;
	public const int TDC_G_4 = 172;
	public const int TDC_G_5 = 173;
	public const int TDC_G_6 = 174;
	public const int TDC_G_7 = 175;
	public const int TDC_G_8 = 176;
	public const int TDC_G_9 = 177;
	public const int TDC_G_10 = 178;
	public const int TDC_G_11 = 179;
	public const int TDC_G_12 = 180;
	/// <summary>
	/// TDC_G_13 = 181 is the highest code, so a further group would begin at 182.
	/// </summary>
	public const int TDC_G_13 = 181;

	public Tile()
	{}

};

public class TileInfo
{
	public int id;
	public string Name;
	public int Terrain;
	public int Type;
	public int CanOccupy;
	public int Delay;
	public int Profit;
	public int BonusHpA;
	public int BonusHpB;
	public int Level;
	public int Strong;
	public int NumOfForces;
	public int Map;
	/// <summary>
	/// Npc is null, not an empty array, when the record's count byte is zero, so it must be
	/// null-checked before iterating.
	/// </summary>
	public int[] Npc;
	public int Kind;

	public TileInfo()
	{
	}
	
	/// <summary>
	/// Replaced by a new dictionary on every ReadAll, so a reference taken earlier keeps pointing
	/// at the old records.
	/// </summary>
	public static Dictionary<int, TileInfo> mapInfo;
	public static string GetFilename()
	{
		return "TileInfo";
	}
	
	public static void  ReadAll(WagBinaryReader data)
	{	
		mapInfo = new Dictionary<int, TileInfo>();
		while (data.available() > 0) {
			//频ID
			int coltmp_id = 0;
			coltmp_id = data.ReadInt32BE();
			
			// A repeated id overwrites the earlier record; the last occurrence in the data wins.
			mapInfo[coltmp_id] = TileInfo.Read(coltmp_id, data);
		}
	}
	
	public static TileInfo Read(int id, WagBinaryReader input)
	{
		TileInfo info = new TileInfo();	
		info.id = id;
		// The name comes first and has variable length, so the offset of every following field
		// depends on its length prefix.
		info.Name = ReadString (input);
		info.Terrain = input.ReadInt32BE ();
		info.Type = input.ReadInt32BE ();
		info.CanOccupy = input.ReadInt32BE ();
		info.Delay = input.ReadInt32BE ();
		info.Profit = input.ReadInt32BE ();
		info.BonusHpA = input.ReadInt32BE ();
		info.BonusHpB = input.ReadInt32BE ();
		info.Level = input.ReadInt32BE ();
		info.Strong = input.ReadInt32BE ();
		info.NumOfForces = input.ReadInt32BE ();
		info.Map = input.ReadInt32BE ();
		// Npc is read between Map and Kind. Its variable length decides where Kind is found, so
		// the two cannot be reordered independently of the data.
		info.Npc = ReadArrayInt (input);
		info.Kind = input.ReadInt32BE ();
		return info;
	}
	
	private static int[] ReadArrayInt(WagBinaryReader input)
	{
		// The count is read with ReadByte, unlike the elements, which are each read with
		// ReadInt32BE. A zero count returns null and consumes nothing further.
		int count = input.ReadByte();
		if (count == 0)
			return null;
		
		int[] arr = new int[count];
		for (int i = 0; i < count; i ++)
		{
			arr[i] = input.ReadInt32BE();
		}
		return arr;
	}

	private static string ReadString(WagBinaryReader input)
	{
		// A length of zero or less yields an empty string without reading bytes; a positive length
		// reads exactly that many bytes as UTF-8.
		int len = input.ReadInt16BE();
		if (len <= 0)
			return string.Empty;
		
		byte[] bytes = input.ReadBytes(len);
		return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
	}
}
