/*
 * Builds the static mapInfo lookup from a binary stream. ReadAll repeatedly reads a big-endian
 * 4-byte id and calls Read, which fills one record from a length-prefixed UTF-8 name followed by
 * thirteen 4-byte big-endian ints in declaration order. Each record after its id therefore takes 2
 * bytes of length, the name bytes and 52 bytes of ints.
 */
using System;
using System.Collections.Generic;
public class GemInfo
{
	public int id;
	public string Name;
	public int Type;
	public int Lv;
	/// <summary>
	/// Stored as read; Read does not check this value against mapInfo.
	/// </summary>
	public int UpgradeTo;
	public int GiapChien;
	public int Heal;
	public int ChienPhap;
	public int MuuLuoc;
	public int NeTranh;
	public int ChinhXac;
	public int DefChienPhap;
	public int DefMuuLuoc;
	public int NeedGold;
	public int NeedMaterial;
	
	public static Dictionary<int, GemInfo> mapInfo = null;
	public static string GetFilename()
	{
		return "GemInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, GemInfo>();
		while (data.available() > 0)
		{
			int Id = data.ReadInt32BE();
			mapInfo[Id] = Read(Id, data);
		}
	}
	
	public static GemInfo Read(int id, WagBinaryReader input)
	{
		GemInfo info = new GemInfo();
		info.id = id;
		info.Name = ReadString(input);
		info.Type = input.ReadInt32BE();
		info.Lv = input.ReadInt32BE();
		info.UpgradeTo = input.ReadInt32BE();
		info.GiapChien = input.ReadInt32BE();
		info.Heal = input.ReadInt32BE();
		info.ChienPhap = input.ReadInt32BE();
		info.MuuLuoc = input.ReadInt32BE();
		info.NeTranh = input.ReadInt32BE();
		info.ChinhXac = input.ReadInt32BE();
		info.DefChienPhap = input.ReadInt32BE();
		info.DefMuuLuoc = input.ReadInt32BE();
		info.NeedGold = input.ReadInt32BE();
		info.NeedMaterial = input.ReadInt32BE();
		return info;
	}
	
	private static string ReadString(WagBinaryReader input)
	{
		// A zero or negative length returns an empty string without consuming any bytes.
		int length = input.ReadInt16BE();
		if (length > 0)
		{
			byte[] cstring = input.ReadBytes(length);
			return System.Text.Encoding.UTF8.GetString(cstring, 0, cstring.Length);}
		else
		{
			return string.Empty;
		}
	}
}
