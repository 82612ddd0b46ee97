/*
 * Loads research entries into the static mapInfo dictionary, keyed by the id that comes before
 * each record. Read takes a length-prefixed UTF-8 name, five Int32 values, two int arrays, another
 * Int32, an effect array and a final Int32, in exactly that order, so any change to the layout
 * must be mirrored here.
 */
using System;
using System.Text;
using System.Collections.Generic;
public class ResearchInfo
{
	public int id;
	public string Name;
	public int Level;
	public int Type;
	public int NeedGold;
	public int NeedFood;
	public int Seconds;
	
	public int[] RequireBuildings;
	
	public int[] RequireBuildingLevels;
	public int RequireOtherResearch;
	
	public int[] Effect;
	public int Description;
	
	
	//Static
	public static Dictionary<int, ResearchInfo>	mapInfo;
	
	public static string GetFilename(){
		return "ResearchInfo";
	}
	
	public static void	ReadAll(WagBinaryReader data){
		mapInfo = new Dictionary<int, ResearchInfo>();		
		while(data.available()>0){
			int _id = data.ReadInt32BE();
			mapInfo[_id] = Read(_id, data);
		}
	}
	
	public static ResearchInfo Read(int id, WagBinaryReader input){
		
		ResearchInfo _ResearchInfo = new ResearchInfo();
		_ResearchInfo.id = id;
		
		_ResearchInfo.Name = ReadString(input);
		_ResearchInfo.Level = input.ReadInt32BE();
		_ResearchInfo.Type = input.ReadInt32BE();
		_ResearchInfo.NeedGold = input.ReadInt32BE();
		_ResearchInfo.NeedFood = input.ReadInt32BE();
		_ResearchInfo.Seconds = input.ReadInt32BE();
		// RequireBuildings and RequireBuildingLevels are read as separate arrays, and each is null
		// when its count is zero.
		_ResearchInfo.RequireBuildings = ReadArrayInt(input);
		
		_ResearchInfo.RequireBuildingLevels = ReadArrayInt(input);
		_ResearchInfo.RequireOtherResearch = input.ReadInt32BE();
		_ResearchInfo.Effect = ReadArrayInt(input);
		_ResearchInfo.Description = input.ReadInt32BE();
		
		return _ResearchInfo;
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
        // A length of zero or less returns an empty string without reading any bytes; otherwise
        // that many bytes are decoded as UTF-8, so a prefix of 5 decodes the next 5 bytes.
        int _sz = input.ReadInt16BE();
        if(_sz <= 0){
            return string.Empty;
        }
        byte[] _bytes = input.ReadBytes(_sz);
        return Encoding.UTF8.GetString(_bytes, 0, _bytes.Length);
    }

}
