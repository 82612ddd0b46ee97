/// <summary>
/// Exposes an equipment item stored as a synced int array, with each getter reading a fixed index
/// from 1 upward, so no getter here reads index 0. Besides the raw fields it works out which seal
/// extra slot is the last opened one. It also resolves the item's ClothesInfo from the static
/// ClothesInfo.mapInfo table, caching that result in a field.
/// </summary>
public class Equipment : SyncArrayPrimive<int>
{
	public const int _ID				= 1;
	public const int _ITEM_TYPE			= 2;
	public const int _GEM_1				= 3;
	public const int _GEM_2				= 4;
	public const int _GEM_3				= 5;
	public const int _QUALITY			= 6;
	public const int _PER_HERO_ID		= 7;
	public const int _PER_EFFECT_ID 	= 8;
	public const int _PER_EFFECT_VALUE	= 9;
	public const int _NEXT_PER_HERO_ID 	= 10;
	public const int _NEXT_PER_EFFECT_ID 		= 11;
	public const int _NEXT_PER_EFFECT_VALUE 	= 12;
	public const int	_STAR 							= 13;
	public const int _LEVEL 						= 14;
	public const int	_VIEW_ONLY 						= 15;
	public const int _BREAK_THROUGH_EXP				= 16;
	public const int _PER_LEVEL						= 17;
	public const int _PER_CAN_REVERT				= 18;
	public const int _SEAL_KINGDOM					= 19;
	public const int _SEAL_ENCHANT_LEVEL			= 20;
	public const int _SEAL_EXTRA_1_ID				= 21;
	public const int _SEAL_EXTRA_1_VALUE			= 22;
	public const int _SEAL_EXTRA_2_ID				= 23;
	public const int _SEAL_EXTRA_2_VALUE			= 24;
	public const int _SEAL_EXTRA_3_ID				= 25;
	public const int _SEAL_EXTRA_3_VALUE			= 26;

	/// <summary>
	/// The array length needed to reach the last named index, 26.
	/// </summary>
	public const int COUNT				= 27;

	/// <summary>
	/// Cached lookup result for ItemType, refreshed by EquipmentInfo whenever the cached id
	/// differs.
	/// </summary>
	private ClothesInfo _equipmentInfo;

	public Equipment()
	{

	}

	public int Id{
		get { return this[_ID]; }
	}

	public int ItemType{
		get { return this[_ITEM_TYPE]; }
	}

	public int Geme1{
		get { return this[_GEM_1]; }
	}

	public int Geme2{
		get { return this[_GEM_2]; }
	}

	public int Geme3{
		get { return this[_GEM_3]; }
	}

	public int Quality{
		get { return this[_QUALITY]; }
	}

	public int PerHeroId{
		get { return this[_PER_HERO_ID]; }
	}

	public int PerEffectId{
		get { return this[_PER_EFFECT_ID]; }
	}

	public int PerEffectVal{
		get { return this[_PER_EFFECT_VALUE]; }
	}

	public int NextPerHeroId{
		get { return this[_NEXT_PER_HERO_ID]; }
	}
	
	public int NextPerEffectId{
		get { return this[_NEXT_PER_EFFECT_ID]; }
	}

	public int Star{
		get { return this[_STAR]; }
	}

	public int Level{
		get { return this[_LEVEL]; }
	}

	public int TotalExp{
		get { return this[_BREAK_THROUGH_EXP]; }
	}

	public int PerLevel{
		get { return this[_PER_LEVEL]; }
	}

	public bool PerCanRevert{
		get { return this[_PER_CAN_REVERT] > 0; }
	}

	public int SealKingdom{
		get { return this[_SEAL_KINGDOM]; }
	}

	public int SealEnchantLevel{
		get { return this[_SEAL_ENCHANT_LEVEL]; }
	}

	public int SealExtra1Id{
		get { return this[_SEAL_EXTRA_1_ID]; }
	}

	public int SealExtra1Value{
		get { return this[_SEAL_EXTRA_1_VALUE]; }
	}

	public int SealExtra2Id{
		get { return this[_SEAL_EXTRA_2_ID]; }
	}
	
	public int SealExtra2Value{
		get { return this[_SEAL_EXTRA_2_VALUE]; }
	}

	public int SealExtra3Id{
		get { return this[_SEAL_EXTRA_3_ID]; }
	}

	public int SealExtra3Value{
		get { return this[_SEAL_EXTRA_3_VALUE]; }
	}

	/// <summary>
	/// Checks from the third slot down and returns the highest extra whose id is positive; with
	/// extra 3 id 0 and extra 2 id 7 it returns 2, and it returns 1 when neither is set, whether or
	/// not extra 1 is set.
	/// </summary>
	public int GetLastOpenExtraId()
	{
		if(SealExtra3Id > 0)
			return 3;
		if(SealExtra2Id > 0)
			return 2;
		return 1;
	}

	public bool IsEmpty{
		get { return Count == 0; }
	}

	public ClothesInfo EquipmentInfo{
		get { 
			// The cache is reused only while its id equals the current ItemType, so a changed item
			// type triggers a new table lookup.
			if(_equipmentInfo == null || _equipmentInfo.id != ItemType)
			{
				_equipmentInfo = ClothesInfo.mapInfo[ItemType];
			}
			return _equipmentInfo; 
		}
	}

	/// <summary>
	/// Goes through EquipmentInfo, so it also triggers the lookup when the cache is stale.
	/// </summary>
	public int EquipmentType{
		get { return EquipmentInfo.Type; }
	}
}
