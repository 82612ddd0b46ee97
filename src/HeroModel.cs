/*
 * Exposes a hero's synced state: scalar fields stored at offsets returned as the constructor
 * registers each property id, and twenty sub-objects placed into object slots mapped from property
 * ids. The sub-objects are the skill and tactic packs, job, function, attributes, seven equipment
 * slots and an attribute block for each. Derived values, such as experience within the current
 * level, are computed on read from stored totals and level tables. The table rows are cached per
 * instance and fetched again when the level or id they came from changes. Helpers report which
 * equipment slots are filled and whether a tactic id appears in either tactic pack.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using Object = System.Object;

/// <summary>
/// Hero của game là hero chỉ có các trang bị.
/// Instance của nó là profile của hero.
/// </summary>
public class HeroModel : InstanceModel
{
	public const int _ID = 0;
	public const int _LOYAL = 1;
	public const int _BIRTH_YEAR = 2;
	public const int _EXP = 3;
	public const int _LEVEL = 4;
	public const int _REBORN_COUNT = 5;
	public const int _KY_NANG = 6;
	public const int _CHIEN_PHAP = 7;
	public const int _MUU_LUOC = 8;
	public const int _JOB = 9;
	public const int _HELMET = 10;
	public const int _ARMOR = 11;
	public const int _WEAPON = 12;
	public const int _RIDING = 13;
	public const int _GLOVES = 14;
	public const int _BOOTS = 15;
	public const int _POWER = 20;
	public const int _ATTRIBUTES = 21;
	public const int _TITLE = 22;
	public const int _ACTIVE_LIEN_HOP = 23;
	public const int _ACTIVE_LIEN_KET = 24;
	public const int _FUNC = 25;
	public const int _HELMET_ATT = 26;
	public const int _ARMOR_ATT = 27;
	public const int _WEAPON_ATT = 28;
	public const int _RIDING_ATT = 29;
	public const int _GLOVES_ATT = 30;
	public const int _BOOTS_ATT = 31;
	public const int _SEAL = 33;
	public const int _SEAL_ATT = 34;

	/// <summary>
	/// Id là chỉ số phần tử trong mảng
	/// Active Liên Hợp mặc định => liên hợp các instance vào là Id
	/// Liên kết mặc định = 0
	/// </summary>
	public const int BOOL_COUNT = 2;
	/// <summary>
	/// The offset fields are static and reassigned by every constructor call, so all instances read
	/// through whatever the latest construction produced.
	/// </summary>
	static int OFF_ACTIVE_LIENHOP, OFF_ACTIVE_LIENKET;

	static int OFF_ID, OFF_LOYAL, OFF_BIRTH_YEAR,
		OFF_LEVEL, OFF_REBORN_COUNT,
		OFF_POWER, OFF_TITLE;
	public const int INT_COUNT = 12;


	static int OFF_EXP;
	public const int LONG_COUNT = 1;

	public const int OBJ_KYNANG = 0;
	public const int OBJ_CHIENPHAP = 1;
	public const int OBJ_MUULUOC = 2;
	public const int OBJ_ATTRIBUTES = 3;
	public const int OBJ_PACK_JOB = 4;
	public const int OBJ_PACK_FUNC = 5;
	public const int OBJ_EQUIP_HELMET = 6;
	public const int OBJ_EQUIP_ARMOR = 7;
	public const int OBJ_EQUIP_WEAPON = 8;
	public const int OBJ_EQUIP_RIDING = 9;
	public const int OBJ_EQUIP_GLOVES = 10;
	public const int OBJ_EQUIP_BOOTS = 11;
	public const int OBJ_ATT_HELMET = 12;
	public const int OBJ_ATT_ARMOR = 13;
	public const int OBJ_ATT_WEAPON = 14;
	public const int OBJ_ATT_RIDING = 15;
	public const int OBJ_ATT_GLOVES = 16;
	public const int OBJ_ATT_BOOTS = 17;
	public const int OBJ_EQUIP_SEAL = 18;
	public const int OBJ_ATT_SEAL = 19;

	public const int OBJ_COUNT = 20;

	/// <summary>
	/// BOOL_COUNT, INT_COUNT, LONG_COUNT and OBJ_COUNT size the storage kinds this constructor
	/// registers into, and the three other kinds get zero.
	/// </summary>
	public HeroModel() : base(BOOL_COUNT, INT_COUNT, LONG_COUNT, 0, 0, 0, OBJ_COUNT)
	{
		OFF_ID = AddPropertyInt(_ID);
		OFF_LOYAL = AddPropertyInt(_LOYAL);
		OFF_BIRTH_YEAR = AddPropertyInt(_BIRTH_YEAR);
		OFF_EXP = AddPropertyLong(_EXP);
		OFF_LEVEL = AddPropertyInt(_LEVEL);
		OFF_REBORN_COUNT = AddPropertyInt(_REBORN_COUNT);

		// RegisterPropertyIndex ties a property id to an object slot, and the SetObject calls
		// below fill those slots, so every object-backed getter is non-null once construction
		// ends.
		RegisterPropertyIndex(_KY_NANG, OBJ_KYNANG);
		RegisterPropertyIndex(_CHIEN_PHAP, OBJ_CHIENPHAP);
		RegisterPropertyIndex(_MUU_LUOC, OBJ_MUULUOC);

		OFF_POWER = AddPropertyInt(_POWER);
		OFF_TITLE = AddPropertyInt(_TITLE);
		
		// Both flags are stored as bytes and read back as true only when the stored byte is above
		// zero.
		OFF_ACTIVE_LIENHOP = AddPropertyByte(_ACTIVE_LIEN_HOP);
		OFF_ACTIVE_LIENKET = AddPropertyByte(_ACTIVE_LIEN_KET);

		RegisterPropertyIndex(_JOB, OBJ_PACK_JOB);
		RegisterPropertyIndex(_FUNC, OBJ_PACK_FUNC);
		RegisterPropertyIndex(_ATTRIBUTES, OBJ_ATTRIBUTES);
		RegisterPropertyIndex(_HELMET, OBJ_EQUIP_HELMET);
		RegisterPropertyIndex(_ARMOR, OBJ_EQUIP_ARMOR);
		RegisterPropertyIndex(_WEAPON, OBJ_EQUIP_WEAPON);
		RegisterPropertyIndex(_RIDING, OBJ_EQUIP_RIDING);
		RegisterPropertyIndex(_GLOVES, OBJ_EQUIP_GLOVES);
		RegisterPropertyIndex(_BOOTS, OBJ_EQUIP_BOOTS);
		RegisterPropertyIndex(_HELMET_ATT, OBJ_ATT_HELMET);
		RegisterPropertyIndex(_ARMOR_ATT, OBJ_ATT_ARMOR);
		RegisterPropertyIndex(_WEAPON_ATT, OBJ_ATT_WEAPON);
		RegisterPropertyIndex(_RIDING_ATT, OBJ_ATT_RIDING);
		RegisterPropertyIndex(_GLOVES_ATT, OBJ_ATT_GLOVES);
		RegisterPropertyIndex(_BOOTS_ATT, OBJ_ATT_BOOTS);
		RegisterPropertyIndex(_SEAL_ATT, OBJ_ATT_SEAL);
		RegisterPropertyIndex(_SEAL, OBJ_EQUIP_SEAL);

		// MuuLuoc uses the same PackChienPhap type as ChienPhap, which lets HasTactics scan both
		// packs the same way.
		ChienPhap = new PackChienPhap();
		SetObject(OBJ_CHIENPHAP, ChienPhap);

		MuuLuoc = new PackChienPhap();
		SetObject(OBJ_MUULUOC, MuuLuoc);


		KyNang = new PackKyNang();
		SetObject(OBJ_KYNANG, KyNang);


		Job = new PackJob();
		SetObject(OBJ_PACK_JOB, Job);

		Func = new PackFunc();
		SetObject(OBJ_PACK_FUNC, Func);

		Attributes = new HeroAttributes();
		SetObject(OBJ_ATTRIBUTES, Attributes);

		Helmet = new Equipment();
		SetObject(OBJ_EQUIP_HELMET, Helmet);
		Armor = new Equipment();
		SetObject(OBJ_EQUIP_ARMOR, Armor);
		Weapon = new Equipment();
		SetObject(OBJ_EQUIP_WEAPON, Weapon);
		Riding = new Equipment();
		SetObject(OBJ_EQUIP_RIDING, Riding);
		Gloves = new Equipment();
		SetObject(OBJ_EQUIP_GLOVES, Gloves);
		Boots = new Equipment();
		SetObject(OBJ_EQUIP_BOOTS, Boots);
		Seal = new Equipment();
		SetObject(OBJ_EQUIP_SEAL, Seal);

		AttHelmet = new HeroAttributes();
		SetObject(OBJ_ATT_HELMET, AttHelmet);
		AttArmor = new HeroAttributes();
		SetObject(OBJ_ATT_ARMOR, AttArmor);
		AttWeapon = new HeroAttributes();
		SetObject(OBJ_ATT_WEAPON, AttWeapon);
		AttRiding = new HeroAttributes();
		SetObject(OBJ_ATT_RIDING, AttRiding);
		AttGloves = new HeroAttributes();
		SetObject(OBJ_ATT_GLOVES, AttGloves);
		AttBoots = new HeroAttributes();
		SetObject(OBJ_ATT_BOOTS, AttBoots);
		AttSeal = new HeroAttributes();
		SetObject(OBJ_ATT_SEAL, AttSeal);
	}

	public override int Id { get { return GetPropInt(OFF_ID); } }
	public int Loyal { get { return GetPropInt(OFF_LOYAL); } }
	public int BirthYear { get { return GetPropInt(OFF_BIRTH_YEAR); } }
    /// <summary>
    /// Age subtracts BirthYear from the year DataHelper.findCurYear derives from now, and AgeByYear
    /// does the same with a year given directly: year 250 with BirthYear 230 gives 20.
    /// </summary>
    public int Age(long now){
		return DataHelper.findCurYear(now) - BirthYear;
	}

	public int AgeByYear(int year)
	{
		return year - BirthYear;
	}

	public long ExpSum { get { return GetPropLong(OFF_EXP); } }

	/// <summary>
	/// Exp is the part of ExpSum above the current level's table value, so ExpSum 1500 with
	/// ExpInfo.Exp 1000 gives 500, cast to int. ExpUp is the span to the next level (1800 minus
	/// 1000 gives 800) and falls back to Exp when there is no next row.
	/// </summary>
	public int Exp { get { return (int)(ExpSum - ExpInfo.Exp); } }
	public int ExpUp { get { return NextExpInfo == null ? Exp : NextExpInfo.Exp - ExpInfo.Exp; } }

	private HeroExpInfo _expInfo;
	public HeroExpInfo ExpInfo
	{
		get
		{
			// The cached row is reused while its id still equals Level and is fetched again from
			// HeroExpInfo.mapInfo as soon as Level changes.
			if (_expInfo == null || _expInfo.id != Level) _expInfo = HeroExpInfo.mapInfo[Level];
			return _expInfo;
		}
	}

	private HeroExpInfo _nextExpInfo;
	public HeroExpInfo NextExpInfo
	{
		get
		{
			// At GameConst.MAX_HERO_LEVEL there is no next row, so this returns null and ExpUp
			// returns Exp.
			if (Level == GameConst.MAX_HERO_LEVEL) return null;
			if (_nextExpInfo == null || _nextExpInfo.id != Level + 1)
			{
				// The cache is cleared before TryGetValue so that a missing Level + 1 row yields
				// null rather than the previous row.
				_nextExpInfo = null;
				HeroExpInfo.mapInfo.TryGetValue(Level + 1, out _nextExpInfo);
			}
			return _nextExpInfo;
		}
	}

	public int Level { get { return GetPropInt(OFF_LEVEL); } }

	public int RebornCount { get { return GetPropInt(OFF_REBORN_COUNT); } }

	/// <summary>
	/// SkillExp and SkillExpUp follow the same scheme from KyNang.Exp and KyNang.Level, except that
	/// SkillExpUp returns 0 when no next skill row exists.
	/// </summary>
	public int SkillExp { get { return KyNang.Exp - SkillExpInfo.Exp; } }
	public int SkillExpUp { get { return NextSkillExpInfo == null ? 0 : NextSkillExpInfo.Exp - SkillExpInfo.Exp; } }

	private SkillOfHeroExpInfo _skillExpInfo;
	public SkillOfHeroExpInfo SkillExpInfo
	{
		get
		{
			if (_skillExpInfo == null || _skillExpInfo.id != KyNang.Level)
				_skillExpInfo = SkillOfHeroExpInfo.mapInfo[KyNang.Level];
			return _skillExpInfo;
		}
	}

	private SkillOfHeroExpInfo _nextSkillExpInfo;
	public SkillOfHeroExpInfo NextSkillExpInfo
	{
		get
		{
			// There is no max-level check here; a missing Level + 1 row in
			// SkillOfHeroExpInfo.mapInfo is what gives null.
			if (_nextSkillExpInfo == null || _nextSkillExpInfo.id != KyNang.Level + 1)
			{
				_nextSkillExpInfo = null;
				SkillOfHeroExpInfo.mapInfo.TryGetValue(KyNang.Level + 1, out _nextSkillExpInfo);
			}
			return _nextSkillExpInfo;
		}
	}

	public int Power { get { return GetPropInt(OFF_POWER); } }
	public int Strength { get { return Attributes.Strength; } }
	public int Intelligence { get { return Attributes.Intelligen; } }
	public int Agility { get { return Attributes.Agility; } }
	public int Soliders { get { return Attributes.Soldiers; } }
	public int SoldiersBase { get { return Attributes.SolidersBase; } }

	public int Title { get { return GetPropInt(OFF_TITLE); } }
	public bool IsActiveLienHop { get { return GetPropByte(OFF_ACTIVE_LIENHOP) > 0; } }
	public bool IsActiveLienKet { get { return GetPropByte(OFF_ACTIVE_LIENKET) > 0; } }

	public PackChienPhap ChienPhap { get; private set; }
	public PackKyNang KyNang { get; private set; }
	public PackChienPhap MuuLuoc { get; private set; }

	public PackJob Job { get; private set; }
	public PackFunc Func { get; private set; }
	private HeroInfo heroInfo;

	public HeroInfo HeroInfo
	{
		get
		{
			// The row is looked up by Id on first read and then kept, and unlike the other cached
			// rows it is not compared against Id again.
			if (heroInfo == null) heroInfo = HeroInfo.mapInfo[Id];
			return heroInfo;
		}
	}

	private FuncInfo funcInfo;
	/// <summary>
	/// A FuncId of zero or less gives null. A null cache fails the first check, so in that case the
	/// lookup is redone on every read.
	/// </summary>
	public FuncInfo FuncInfo { get { if (funcInfo == null || funcInfo.id != Func.FuncId) funcInfo = Func.FuncId <= 0 ? null : FuncInfo.mapInfo[Func.FuncId]; return funcInfo; } }

	private JobInfo jobInfo;
	/// <summary>
	/// The job follows the same pattern: a Job.Id at or below zero gives null, otherwise it is cast
	/// to int to index JobInfo.mapInfo.
	/// </summary>
	public JobInfo JobInfo { get { if (jobInfo == null || jobInfo.id != Job.Id) jobInfo = Job.Id <= 0L ? null : JobInfo.mapInfo[(int)Job.Id]; return jobInfo; } }

	public HeroAttributes Attributes { get; private set; }

	public Equipment Helmet { get; private set; }
	public Equipment Armor { get; private set; }
	public Equipment Weapon { get; private set; }
	public Equipment Riding { get; private set; }
	public Equipment Gloves { get; private set; }
	public Equipment Boots { get; private set; }
	public Equipment Seal { get; private set; }


	public HeroAttributes AttHelmet { get; private set; }
	public HeroAttributes AttArmor { get; private set; }
	public HeroAttributes AttWeapon { get; private set; }
	public HeroAttributes AttRiding { get; private set; }
	public HeroAttributes AttGloves { get; private set; }
	public HeroAttributes AttBoots { get; private set; }
	public HeroAttributes AttSeal { get; private set; }

	public void FillSetEquipments(List<Equipment> setEquipments)
	{
		// The caller's list is cleared, then filled with the non-empty pieces among the six worn
		// slots in helmet, armor, weapon, riding, gloves, boots order. Seal is never added, and
		// the slots are not null-checked here.
		setEquipments.Clear();
		if (!Helmet.IsEmpty) setEquipments.Add(Helmet);
		if (!Armor.IsEmpty) setEquipments.Add(Armor);
		if (!Weapon.IsEmpty) setEquipments.Add(Weapon);
		if (!Riding.IsEmpty) setEquipments.Add(Riding);
		if (!Gloves.IsEmpty) setEquipments.Add(Gloves);
		if (!Boots.IsEmpty) setEquipments.Add(Boots);
	}

	public bool IsNoEquipment()
	{
		// Returns true when each of the six worn slots is null or empty; Seal is not considered.
		return (Helmet == null || Helmet.IsEmpty)
			&& (Armor == null || Armor.IsEmpty)
			&& (Weapon == null || Weapon.IsEmpty)
			&& (Riding == null || Riding.IsEmpty)
			&& (Gloves == null || Gloves.IsEmpty)
			&& (Boots == null || Boots.IsEmpty);
	}

	public bool IsNoProperties()
	{
		return (Seal == null || Seal.IsEmpty)
			&& IsNoEquipment();
	}

	public bool IsFullEquipments()
	{
		// Requires all six worn slots to be present and non-empty; Seal does not count toward a
		// full set.
		return Helmet != null && !Helmet.IsEmpty
			&& Armor != null && !Armor.IsEmpty
			&& Weapon != null && !Weapon.IsEmpty
			&& Riding != null && !Riding.IsEmpty
			&& Gloves != null && !Gloves.IsEmpty
			&& Boots != null && !Boots.IsEmpty;
	}

	/// <summary>
	/// Kiểm tra xem hero có trang bị chiến thuật hay mưu lược hay không
	/// </summary>
	/// <param name="tacticsId"></param>
	/// <returns></returns>
	public bool HasTactics(int tacticsId)
	{
		// Kiểm tra ở trong chiến pháp
		for (int i = 0; i < ChienPhap.Count; i++)
		{
			// Returns at the first match, checking ChienPhap before MuuLuoc, and an id found in
			// neither pack gives false.
			if (ChienPhap[i] == tacticsId)
			{
				return true;
			}
		}

		// Kiểm tra ở trong mưu lược
		for (int i = 0; i < MuuLuoc.Count; i++)
		{
			if (MuuLuoc[i] == tacticsId)
			{
				return true;
			}
		}

		return false;
	}
}
