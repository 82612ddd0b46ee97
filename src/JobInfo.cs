/*
 * Loads job records into a static id-keyed table. Each record is a length-prefixed UTF-8 name
 * followed by two big-endian ints, read until the stream has nothing available.
 */
using UnityEngine;
using System.Collections.Generic;

public class JobInfo
{
   	public int id;
   	public string Name;
   	public int NeedSeconds;
   	public int Exp;


	/// <summary>
	/// Null before ReadAll. Each call builds a new table, and duplicate ids overwrite.
	/// </summary>
	public static Dictionary<int, JobInfo> mapInfo;

	public static string GetFilename()
	{
		return "JobInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, JobInfo> ();
		while (data.available () > 0) {
			int id = data.ReadInt32BE ();
			mapInfo [id] =  JobInfo.Read (id, data);
		}
	}

	public static JobInfo Read (int id, WagBinaryReader input)
	{
		JobInfo instance = new JobInfo ();
				instance.id = id;
						instance.Name = JobInfo.ReadString (input);
						instance.NeedSeconds = input.ReadInt32BE();
						instance.Exp = input.ReadInt32BE();
						return instance;
	}

	
	/// <summary>
	/// A 16-bit big-endian length of 5 consumes 5 more bytes. A length of 0 or less consumes none
	/// and gives an empty string.
	/// </summary>
	private static string ReadString(WagBinaryReader input)
	{
		int size = input.ReadInt16BE();
		if (size <= 0)
		return string.Empty;
		
		byte[] array = input.ReadBytes(size);
		return System.Text.Encoding.UTF8.GetString(array, 0, array.Length);	
	}

}
