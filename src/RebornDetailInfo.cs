/*
 * Loads reborn detail records from a binary table into the static mapInfo dictionary, keyed by the
 * id read before each record. ReadAll loops while the reader reports available bytes, and Read
 * consumes fields in a fixed order, so that order must match the data layout.
 */
using System.Collections.Generic;
public class RebornDetailInfo
{
	/// <summary>
	/// Values of EffectId: attribute ids (AttibuteInfo), strength to soldiers as in
	/// DataHelper.EQUIP_FILTER_ATT_*.
	/// </summary>
	public enum EffectType
	{
		STR = 1,
		INT = 2,
		AGI = 3,
		SOLDIER = 4,
		MAX_LEVEL_SKILL = 5,
	}

	public int id;
	public int rebornCount;
	public int HeroKind;
	
	public int[] EffectId;
	public int[] EffectValue;
	
	
	//Static
	public static Dictionary<int, RebornDetailInfo>	mapInfo;
	
	public static string GetFilename(){
		return "RebornDetailInfo";
	}
	
	public static void	ReadAll(WagBinaryReader data){
		mapInfo = new Dictionary<int, RebornDetailInfo>();		
		while(data.available()>0){
			int _id = data.ReadInt32BE();
			mapInfo[_id] = Read(_id, data);
		}
	}
	
	public static RebornDetailInfo Read(int id, WagBinaryReader input){
		
		RebornDetailInfo _RebornDetailInfo = new RebornDetailInfo();
		_RebornDetailInfo.id = id;
		
		_RebornDetailInfo.rebornCount = input.ReadInt32BE();
		_RebornDetailInfo.HeroKind = input.ReadInt32BE();
		// EffectId and EffectValue each carry their own count prefix, so their two lengths are
		// stored separately.
		_RebornDetailInfo.EffectId = ReadArrayInt(input);
		_RebornDetailInfo.EffectValue = ReadArrayInt(input);
		
		return _RebornDetailInfo;
	}
	
	private static int[] ReadArrayInt(WagBinaryReader input){
		int _count = input.ReadByte();
		if(_count == 0){
			// An empty list becomes null, not a zero-length array, so callers must check for null.
			return null;
		}
		int[] _arr = new int[_count];
		for(int i = 0; i < _count; i++){
			_arr[i] = input.ReadInt32BE();
		}
		return _arr;
	}

}
