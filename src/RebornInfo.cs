/*
 * Loads reborn requirement records into the static mapInfo dictionary: ReadAll reads an id, then
 * Read takes three Int32 fields in order. A repeated id overwrites the earlier entry, and each
 * ReadAll call replaces the whole dictionary.
 */
using System.Collections.Generic;
public class RebornInfo
{
	public int id;
	public int NeedLevel;
	public int NeedGold;
	public int TotalExp;
	
	
	//Static
	public static Dictionary<int, RebornInfo>	mapInfo;
	
	public static string GetFilename(){
		return "RebornInfo";
	}
	
	public static void	ReadAll(WagBinaryReader data){
		mapInfo = new Dictionary<int, RebornInfo>();		
		while(data.available()>0){
			int _id = data.ReadInt32BE();
			mapInfo[_id] = Read(_id, data);
		}
	}
	
	public static RebornInfo Read(int id, WagBinaryReader input){
		
		RebornInfo _RebornInfo = new RebornInfo();
		_RebornInfo.id = id;
		
		_RebornInfo.NeedLevel = input.ReadInt32BE();
		_RebornInfo.NeedGold = input.ReadInt32BE();
		_RebornInfo.TotalExp = input.ReadInt32BE();
		
		return _RebornInfo;
	}

}
