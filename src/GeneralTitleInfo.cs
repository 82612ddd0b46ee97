/*
 * Reads title records from a binary stream into the static mapInfo. Each is keyed by a big-endian
 * 4-byte id read in ReadAll, before Read consumes the name and four ints in order.
 */
using System.Collections.Generic;
public class GeneralTitleInfo
{
	/// <summary>
	/// Title 13, the one that is never offered for assignment (GeneralTitleDetail) and has its own
	/// colouring (UIHelper).
	/// </summary>
	public enum Type
	{
		HAO_KIET = 13,
	}

	public int id;
	public string Name;
	public int Kind;
	public int Strength;
	public int Intelligence;
	public int Soldiers;
	
	/// <summary>
	/// Null until ReadAll runs. ReadAll swaps in a new dictionary, so entries from an earlier load
	/// do not survive a reload.
	/// </summary>
	public static Dictionary<int, GeneralTitleInfo> mapInfo = null;
	public static string GetFilename()
	{
		return "GeneralTitleInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, GeneralTitleInfo>();
		while (data.available() > 0)
		{
			int Id = data.ReadInt32BE();
			mapInfo[Id] = Read(Id, data);
		}
	}
	
	public static GeneralTitleInfo Read(int id, WagBinaryReader input)
	{
		GeneralTitleInfo info = new GeneralTitleInfo();
		info.id = id;
		info.Name = ReadString(input);
		info.Kind = input.ReadInt32BE();
		info.Strength = input.ReadInt32BE();
		info.Intelligence = input.ReadInt32BE();
		info.Soldiers = input.ReadInt32BE();
		return info;
	}
	
	private static string ReadString(WagBinaryReader input)
	{
		// A non-positive length returns string.Empty and leaves the stream position unchanged.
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
