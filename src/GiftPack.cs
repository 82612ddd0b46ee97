/*
 * Models one gift pack. The constructor maps each property id to a long, int or byte slot, a
 * string slot or an object slot, and fills the six object slots with maps for resources, items,
 * equipment, hero upgrades, gems and heroes. Getters read the scalar fields, while IsEmpty,
 * IsEmptyGift and GetUpdateHeroes inspect or copy out the maps. The slot offsets are static, so
 * each new instance reassigns them for every instance.
 */
using System.Collections.Generic;

//=================================================================
// Quà tặng từ GC sau PvE, hoặc chuyển quà giữa player
//=================================================================
public class GiftPack : InstanceModel
{
	public const int _CREATE_AT = 0;	// Thời điểm tạo ra Pack
	public const int _GOT_AT = 1;		// Thời điểm Người chơi nhận Pack
	public const int _EXPIRE_AT = 2;	// Thời điểm hết hạn của Pack
	
	public const int _ID = 3;			// ID của Pack
	public const int _SOURCE = 4;		// Nguồn của Pack: 1=PvE, 2=Thủ thành, 3=Người chơi, 4=Nhiệm vụ, 5=Nạp thẻ
	public const int _TITLE = 5;		// Tiêu đề của Pack
	public const int _DESCRIPTION = 6;	// Mô tả Pack
	public const int _IS_NEW = 7;		// Xác nhận Pack mới  
	public const int _SENDER_ID = 8;	// UserID của người gửi
	public const int _SENDER_NAME = 9;	// Tên của người gửi
	
	public const int _RESOURCES = 10; 	// Gồm Glory, Food, Gold, Cash, Dust, Soldiers, TimeSkip
	public const int _ITEMS = 11; 		// Nội tại
	public const int _CLOTHES = 12; 	// Trang phục
	public const int _UPDATED_HEROES = 13;	//Ngôi sao trên tướng
	public const int _GEMS = 14;
	public const int _HEROES = 15;
	
	/// <summary>
	/// The constructor replaces these initial values, since it reassigns each field from an
	/// AddProperty call.
	/// </summary>
	private static int OFF_CREATE_AT;
	private static int OFF_GOT_AT = 1;
	private static int OFF_EXPIRE_AT = 2;
	private static int OFF_ID = 3;
	private static int OFF_SOURCE = 4;
	private static int OFF_IS_NEW = 7;

	/// <summary>
	/// These counts match the AddProperty calls below: three long, two int and one byte. The
	/// constructor passes them to the base as the literals 1, 2 and 3.
	/// </summary>
	public const int LONG_COUNT = 3;
	
	public const int INT_COUNT = 2;
	
	public const int BOOL_COUNT = 1;
	
	public const int STR_TITLE = 0;
	public const int STR_DESCRIPTION = 1;
	public const int STR_SENDER_ID = 2;
	public const int STR_SENDER_NAME = 3;
	public const int STR_COUNT = 4;
	
	public const int OBJ_RESOURCES = 0;
	public const int OBJ_ITEMS = 1;
	public const int OBJ_CLOTHES = 2;
	public const int OBJ_UPDATED_HEROES = 3;
	public const int OBJ_GEMS = 4;
	public const int OBJ_HEROES = 5;
	public const int OBJ_COUNT = 6;
	
	public GiftPack () : base (1, 2, 3, 0, 0, STR_COUNT, OBJ_COUNT)
	{
		OFF_CREATE_AT = AddPropertyLong (_CREATE_AT);
		OFF_GOT_AT = AddPropertyLong (_GOT_AT);
		OFF_EXPIRE_AT = AddPropertyLong (_EXPIRE_AT);
		
		OFF_ID = AddPropertyInt (_ID);
		OFF_SOURCE = AddPropertyInt (_SOURCE);
		OFF_IS_NEW = AddPropertyByte (_IS_NEW);
		
		// Strings are addressed through the STR_ slots, so Sender reads STR_SENDER_NAME and
		// SenderId reads STR_SENDER_ID.
		RegisterPropertyIndex (_TITLE, STR_TITLE);
		RegisterPropertyIndex (_DESCRIPTION, STR_DESCRIPTION);
		RegisterPropertyIndex (_SENDER_ID, STR_SENDER_ID);
		RegisterPropertyIndex (_SENDER_NAME, STR_SENDER_NAME);
		
		RegisterPropertyIndex (_RESOURCES, OBJ_RESOURCES);
		RegisterPropertyIndex (_ITEMS, OBJ_ITEMS);
		RegisterPropertyIndex (_CLOTHES, OBJ_CLOTHES);
		RegisterPropertyIndex(_UPDATED_HEROES, OBJ_UPDATED_HEROES);
		RegisterPropertyIndex (_GEMS, OBJ_GEMS);
		RegisterPropertyIndex (_HEROES, OBJ_HEROES);		
		
		Resources = new SyncMapSyncObject<ResourceCell> ();
		SetObject (OBJ_RESOURCES, Resources);
		
		Items = new SyncMapSyncObject<ItemCell> ();
		SetObject (OBJ_ITEMS, Items);
		
		Equipments = new SyncMapSyncObject<Equipment> ();
		SetObject (OBJ_CLOTHES, Equipments);
		
		UpdateHeroes = new SyncMapSyncObject<UpdateHeroCell>();
		SetObject(OBJ_UPDATED_HEROES, UpdateHeroes);
		
		Gems = new SyncMapSyncObject<GemCell>();
		SetObject(OBJ_GEMS, Gems);
		
		ListHeroes = new SyncMapModel<HeroModel>();
		SetObject(OBJ_HEROES, ListHeroes);
	}
	
	public long CreateAt {
		get {
			return GetPropLong (OFF_CREATE_AT);
		}
	}
	
	public long GotAt {
		get {
			return GetPropLong (OFF_GOT_AT);
		}
	}
	
	public long ExpireAt {
		get {
			return GetPropLong (OFF_EXPIRE_AT);
		}
	}
	
	/// <summary>
	/// Overrides the base Id with the pack id held in the int slot for _ID.
	/// </summary>
	public override int Id {
		get {
			return GetPropInt (OFF_ID);
		}
	}
	
	public int Source {
		get {
			return GetPropInt (OFF_SOURCE);
		}
	}
	
	public string Title {
		get {
			return GetString (STR_TITLE);
		}
	}
	
	public string Description {
		get {
			return GetString (STR_DESCRIPTION);
		}
	}
	
	public string Sender {
		get {
			return GetString (STR_SENDER_NAME);
		}
	}
	
	public string SenderId {
		get {
			return GetString (STR_SENDER_ID);
		}
	}
	
	public bool IsNew {
		get {
			return GetPropByte (OFF_IS_NEW) > 0;
		}
	}
	
	/// <summary>
	/// Checks only resources, items, equipment and gems. A pack holding nothing but hero upgrades
	/// or heroes counts as empty here, but not in IsEmptyGift.
	/// </summary>
	public bool IsEmpty ()
	{
		return Resources.Dictionary.Count == 0 && Items.Dictionary.Count == 0 && Equipments.Dictionary.Count == 0 && Gems.Dictionary.Count == 0;
	}
	
	public SyncMapSyncObject<ResourceCell> Resources { get; private set; }
	public SyncMapSyncObject<ItemCell> Items { get; private set; }
	public SyncMapSyncObject<Equipment> Equipments { get; private set; }
	public SyncMapSyncObject<GemCell> Gems { get; private set; }
	public SyncMapSyncObject<UpdateHeroCell> UpdateHeroes { get; private set; }
	public SyncMapModel<HeroModel> ListHeroes { get; private set; }
	
	/// <summary>
	/// Clears the caller's dictionary and refills it with each hero upgrade keyed by HeroId; two
	/// cells with the same HeroId make Dictionary.Add throw.
	/// </summary>
	public void GetUpdateHeroes(Dictionary<int, UpdateHeroCell> dict)
	{
		dict.Clear();
		// An empty map returns straight after the clear, leaving the dictionary empty.
		if (UpdateHeroes.Dictionary.Count == 0) return;
		UpdateHeroCell hero;
		foreach (SyncObject so in UpdateHeroes.Dictionary.Values) {
			hero = (UpdateHeroCell)so;
			dict.Add (hero.HeroId, hero);
		}
	}
	
	/// <summary>
	/// Checks all six object maps and returns true only when every one has no entries.
	/// </summary>
	public bool IsEmptyGift ()
	{
		return Resources.Dictionary.Count == 0 && Items.Dictionary.Count == 0 && Equipments.Dictionary.Count == 0
		&& UpdateHeroes.Dictionary.Count == 0 && Gems.Dictionary.Count == 0 && ListHeroes.Dictionary.Count == 0;
	}
}
