/*
 * Loads research position entries into the static mapInfo dictionary, keyed by the id that comes
 * before each record. Read takes a name, four Int32 fields and two int arrays in that fixed order,
 * and a repeated id overwrites the earlier entry.
 */
using System;
using System.Text;
using System.Collections.Generic;
public class ResearchPosInfo
{
	public int id;
	public string Name;
	public int Type;
	public int Lock;
	public int Column;
	public int Row;
	public int[] NeedAtleastOne;
	public int[] Child;
	
	
	//Static
	public static Dictionary<int, ResearchPosInfo>	mapInfo;
	
	public static string GetFilename(){
		return "ResearchPosInfo";
	}
	
	public static void	ReadAll(WagBinaryReader data){
		mapInfo = new Dictionary<int, ResearchPosInfo>();		
		while(data.available()>0){
			int _id = data.ReadInt32BE();
			mapInfo[_id] = Read(_id, data);
		}
	}
	
	public static ResearchPosInfo Read(int id, WagBinaryReader input){
		
		ResearchPosInfo _ResearchPosInfo = new ResearchPosInfo();
		_ResearchPosInfo.id = id;
		
		_ResearchPosInfo.Name = ReadString(input);
		_ResearchPosInfo.Type = input.ReadInt32BE();
		_ResearchPosInfo.Lock = input.ReadInt32BE();
		_ResearchPosInfo.Column = input.ReadInt32BE();
		_ResearchPosInfo.Row = input.ReadInt32BE();
		// NeedAtleastOne and Child are null, not empty, when their count byte is zero, so callers
		// must check for null before iterating.
		_ResearchPosInfo.NeedAtleastOne = ReadArrayInt(input);
		
		_ResearchPosInfo.Child = ReadArrayInt(input);
		
		return _ResearchPosInfo;
	}
	
	private static int[] ReadArrayInt(WagBinaryReader input){
		int _count = input.ReadByte();
		if(_count == 0){
			return null;
		}
		int[] _arr = new int[_count];
		for(int i = 0; i < _count; i++){
			_arr[i] = input.ReadInt32BE();
		}
		return _arr;
	}
	
	private static string ReadString(WagBinaryReader input){
        // The length comes from ReadInt16BE; a zero or negative length gives an empty string and
        // reads no string bytes.
        int _sz = input.ReadInt16BE();
        if(_sz <= 0){
            return string.Empty;
        }
        byte[] _bytes = input.ReadBytes(_sz);
        return Encoding.UTF8.GetString(_bytes, 0, _bytes.Length);
    }

}
