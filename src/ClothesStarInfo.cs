/*
 * Loads the star table into the static mapInfo dictionary keyed by id. A record has no name
 * string: it is Star and Kind as big-endian 32-bit integers, a big-endian float DevPoint, then
 * five more big-endian 32-bit integers.
 */
using System.Collections.Generic;

public class ClothesStarInfo{
	public int id;
	public int Star;
	public int Kind;
	public float DevPoint;
	public int NeedHacThach;
	public int SellHachThach;
	public int MinimunMarketPrice;
	public int BreakthroughExp;
	public int ReceiveSealExp;

	public static Dictionary<int, ClothesStarInfo> mapInfo;
	
	public static string GetFilename(){
		return "ClothesStarInfo";
	}
	
	public static void ReadAll(WagBinaryReader data){
		mapInfo = new Dictionary<int, ClothesStarInfo>();
		while (data.available () > 0) {
			// Each key precedes its record, and a repeated key overwrites the earlier entry.
			int key = data.ReadInt32BE();
			mapInfo[key] = ClothesStarInfo.Read(key, data);
		}
	}
	
	public static ClothesStarInfo Read(int id, WagBinaryReader input) {
		ClothesStarInfo data = new ClothesStarInfo();
		data.id = id;
		
		data.Star = input.ReadInt32BE();
		data.Kind = input.ReadInt32BE();
		// DevPoint is the only field read as a float, and it sits between Kind and NeedHacThach.
		data.DevPoint = input.ReadFloatBE();
		data.NeedHacThach = input.ReadInt32BE();
		data.SellHachThach = input.ReadInt32BE();
		data.MinimunMarketPrice = input.ReadInt32BE();
		data.BreakthroughExp = input.ReadInt32BE();
		data.ReceiveSealExp = input.ReadInt32BE();
		
		return data;
	}
}
