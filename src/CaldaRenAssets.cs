/*
 * Holds the game's shared materials, sprites, colours, sound clips and preload name lists in one
 * serialized asset and hands them out through static getters. Every getter goes through the lazily
 * created Instance, which loads the asset by name from Resources on first use, or falls back to an
 * empty in-memory instance, and then runs Init. Init turns the serialized pair lists for
 * resources, buildings, battle log items and building sounds into int-keyed dictionaries, so later
 * lookups by type id are direct. The array getters turn a game id into an index, most by
 * subtracting one, so each array must be ordered by id in the asset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CaldaRenAssets : ScriptableObject
{
	private const string CaldaRenAssetsAssetName = "CaldaRenAssets";
	private const string CaldaRenAssetsPath = "CaldaRen/Resources";
	private const string CaldaRenAssetsAssetExtension = ".asset";

	/// <summary>
	/// Cached asset shared by every static getter; stays null until Instance is first read.
	/// </summary>
	private static CaldaRenAssets instance;
	[SerializeField]
	private Material m_grayscaleMaterial;
	[SerializeField]
	private Material m_unlitTextureMaterial;
	[SerializeField]
	private Material m_unlitTextureColorMaterial;
	[SerializeField]
	private Material m_castleLockedMaterial;
	[SerializeField]
	private Material m_UIDefaultMaterial;
	[SerializeField]
	private Material m_UIDefaultClipMaterial;

	/// <summary>
	/// Loads the asset once and caches it. If no asset with this name is found under a Resources
	/// folder, an empty instance is made so callers still get an object, though its material and
	/// sprite references are null. Init runs only on this first load, so the lookup dictionaries
	/// are built once per cached instance.
	/// </summary>
	private static CaldaRenAssets Instance
	{
		get
		{
			if (instance == null)
			{
				instance = Resources.Load(CaldaRenAssetsAssetName) as CaldaRenAssets;
				if (instance == null)
				{
					instance = CreateInstance<CaldaRenAssets>();
				}
				instance.Init();
			}
			return instance;
		}
	}

	public static Material GrayscaleMaterial { get { return Instance.m_grayscaleMaterial; } }
	public static Material UnlitTextureMaterial { get { return Instance.m_unlitTextureMaterial; } }
	public static Material UnlitTextureColorMaterial { get { return Instance.m_unlitTextureColorMaterial; } }
	public static Material CastleLockedMaterial { get { return Instance.m_castleLockedMaterial; } }
	public static Material UIDefaultMaterial { get { return Instance.m_UIDefaultMaterial; } }
	public static Material UIDefaultClipMaterial { get { return Instance.m_UIDefaultClipMaterial; } }

	[SerializeField]
	private Sprite[] m_filterTypes;

	/// <summary>
	/// Builds the dictionaries read by GetResourceIcon, GetBuildingIcon, GetBattleLogItemIcon and
	/// GetBuildingSounds. Dictionary.Add throws on a repeated Type, so each list must hold every
	/// type id at most once; a duplicate aborts Init after the instance is already cached, leaving
	/// the later dictionaries unbuilt.
	/// </summary>
	private void Init()
	{
		m_ResourcesSprites = new Dictionary<int, Sprite>();
		m_BuildingSprites = new Dictionary<int, Sprite>();
		m_battleLogItemSprites = new Dictionary<int, Sprite>();

		InitSpirtes(m_ResourcesSprites, m_ResourceIcons);
		InitSpirtes(m_BuildingSprites, m_BuildingIcons);
		InitSpirtes(m_battleLogItemSprites, m_battleLogItemIcons);

		m_BuildingSounds = new Dictionary<int, List<AudioClip>>();
		foreach (SoundPair data in m_BuildingClips)
		{
			m_BuildingSounds.Add(data.Type, data.Clips);
		}
	}

	/// <summary>
	/// Copies each pair into the map keyed by its Type; list order does not matter, only that each
	/// Type is unique.
	/// </summary>
	private static void InitSpirtes(Dictionary<int, Sprite> sprites, List<SpritePair> icons)
	{
		foreach (SpritePair data in icons)
		{
			sprites.Add(data.Type, data.Icon);
		}
	}

	/// <summary>
	/// Indexes the array directly, so filter type 0 maps to the first sprite.
	/// </summary>
	public static Sprite GetFilterSprite(int type)
	{
		return Instance.m_filterTypes[type];
	}

	[SerializeField]
	private string[] m_preloadBundles;
	[SerializeField]
	private string[] m_preloadUIs;

	public static string[] PreloadBundles { get { return Instance.m_preloadBundles; } }
	public static string[] PreloadUIs { get { return Instance.m_preloadUIs; } }

	[SerializeField]
	private Sprite[] m_seasonIcons;

	/// <summary>
	/// Season ids start at 1: season 1 reads element 0, season 4 reads element 3. Id 0 or an id
	/// past the array length throws IndexOutOfRangeException.
	/// </summary>
	public static Sprite GetSeasonIcon(int seasonId)
	{
		return Instance.m_seasonIcons[seasonId - 1];
	}

	[SerializeField]
	private Sprite[] m_capitalIcons;

	/// <summary>
	/// Same one-based mapping as seasons, keyed by kingdom id.
	/// </summary>
	public static Sprite GetCapitalIcon(int kingdomId)
	{
		return Instance.m_capitalIcons[kingdomId-1];
	}

	[SerializeField]
	private Sprite[] m_battleCampIcons;
	/// <summary>
	/// The array interleaves two sprites per camp type: the even slot is the enemy version and the
	/// next odd slot the other one. For type 2, enemy reads index 4 and otherwise index 5.
	/// </summary>
	public static Sprite GetBattleCampIcon(int type, bool enemy)
	{
		return Instance.m_battleCampIcons[enemy ? type * 2 : 1 + type * 2];
	}
	[SerializeField]
	private Sprite[] m_castleBonusIcons;

	/// <summary>
	/// One-based: bonus 1 reads element 0.
	/// </summary>
	public static Sprite GetCastleBonusIcon(int bonusId)
	{
		return Instance.m_castleBonusIcons[bonusId - 1];
	}

	[SerializeField]
    private string[] m_filteredRoleNames;

    public static string[] FilteredRoleNames
    {
        get { return Instance.m_filteredRoleNames; }
    }
    [SerializeField]
    private Color m_colorTabOn;

    public static Color ColorTabOn
    {
        get { return Instance.m_colorTabOn; }
    }

    [SerializeField]
    private Color m_colorTabOff;

    public static Color ColorTabOff
    {
        get { return Instance.m_colorTabOff; }
    }


	[SerializeField]
	private Sprite[] m_AttributeIcons;

	/// <summary>
	/// One-based: attribute 1 reads element 0.
	/// </summary>
	public static Sprite GetAttributeIcon(int attribute)
	{
		return Instance.m_AttributeIcons[attribute - 1];
	}

    [SerializeField]
    private Sprite[] m_KingdomIcons;
    [SerializeField]
    private Sprite[] m_SoldierIcons;
    [SerializeField]
    private Sprite[] m_MainQuestIcons;
    [SerializeField]
    private Sprite[] m_DelayQuestIcons;
    [SerializeField]
    private Sprite[] m_EquipQualityIcons;

	[SerializeField]
	private List<SpritePair> m_ResourceIcons;
	[SerializeField]
	private List<SpritePair> m_BuildingIcons;

	[SerializeField]
	private List<SpritePair> m_battleLogItemIcons;

	private Dictionary<int, Sprite> m_ResourcesSprites;
	private Dictionary<int, Sprite> m_BuildingSprites;
	private Dictionary<int, Sprite> m_battleLogItemSprites;

	/// <summary>
	/// Returns null for a resource type missing from the asset instead of throwing, so callers must
	/// handle a null sprite.
	/// </summary>
	public static Sprite GetResourceIcon(int resourceType)
	{
		if (Instance.m_ResourcesSprites.ContainsKey(resourceType))
		{
			return Instance.m_ResourcesSprites[resourceType];
		}
		return null;
	}
    /// <summary>
    /// Same null-on-missing behaviour as GetResourceIcon, keyed by battle log item id.
    /// </summary>
    public static Sprite GetBattleLogItemIcon(int itemId)
    {
        if (Instance.m_battleLogItemSprites.ContainsKey(itemId))
        {
            return Instance.m_battleLogItemSprites[itemId];
        }
        return null;
    }

	[SerializeField]
	private List<SoundPair> m_BuildingClips;

	private Dictionary<int, List<AudioClip>> m_BuildingSounds;

	/// <summary>
	/// Unlike GetResourceIcon, an unknown building type is not checked and throws
	/// KeyNotFoundException.
	/// </summary>
	public static Sprite GetBuildingIcon(int buildingType)
	{
		return Instance.m_BuildingSprites[buildingType];
	}

    public static Sprite GetKingdomIcon(int kingdomId)
    {
        return Instance.m_KingdomIcons[kingdomId-1];
    }

    public static Sprite GetSoldierIcon(int soldierType)
    {
        return Instance.m_SoldierIcons[soldierType - 1];
    }

    /// <summary>
    /// Quest groups index from 0, unlike most getters here.
    /// </summary>
    public static Sprite GetMainQuestIcon(int group)
    {
        return Instance.m_MainQuestIcons[group];
    }

    /// <summary>
    /// Delay quest types start at 3: type 3 reads element 0, type 5 element 2; types below 3 give a
    /// negative index and throw.
    /// </summary>
    public static Sprite GetDelayQuestIcon(int type)
    {
        return Instance.m_DelayQuestIcons[type - 3];
    }

    /// <summary>
    /// One-based: quality 1 reads element 0.
    /// </summary>
    public static Sprite GetEquipQualityIcon(int quality)
    {
        return Instance.m_EquipQualityIcons[quality - 1];
    }

    [SerializeField]
	private Sprite[] m_GuildIcons;

	[SerializeField]
	private Sprite[] m_GuildRankIcons;

	[SerializeField]
	private Sprite m_OnlineIcon;
	[SerializeField]
	private Sprite m_OfflineIcon;

	public static Sprite GetGuildIcon(int guildType)
	{
		return Instance.m_GuildIcons[guildType];
	}

	/// <summary>
	/// Clamps rank into 1..4 before the one-based lookup, so rank 0 or below shows the rank-1
	/// background and rank 7 shows rank 4; the array needs at least four sprites.
	/// </summary>
	public static Sprite GetGuildRankBG(int rank)
	{
		if (rank < 1)
		{
			rank = 1;
		}
		if (rank > 4)
		{
			rank = 4;
		}
		return Instance.m_GuildRankIcons[rank-1];
	}

	public static Sprite OnlineIcon
	{
		get { return Instance.m_OnlineIcon; }
	}

	public static Sprite OfflineIcon
	{
		get { return Instance.m_OfflineIcon; }
	}

	[SerializeField]
	private Sprite m_LMCEnemyFlag;
	[SerializeField]
	private Sprite m_LMCPlayerFlag;
	[SerializeField]
	private Sprite m_LMCEnemyTile;
	[SerializeField]
	private Sprite m_LMCPlayerTile;
	[SerializeField]
	private Sprite[] m_LMCOrderSprites;

	public static Sprite LMC_EnemyFlag { get { return Instance.m_LMCEnemyFlag; } }
	public static Sprite LMC_PlayerFlag { get { return Instance.m_LMCPlayerFlag; } }
	public static Sprite LMC_EnemyTile { get { return Instance.m_LMCEnemyTile; } }
	public static Sprite LMC_PlayerTile { get { return Instance.m_LMCPlayerTile; } }

	[SerializeField]
	Sprite m_battleLogIconAtkSprite;
	[SerializeField]
	Sprite m_battleLogIconDefSprite;
	
	public static Sprite LMC_LogAtkIcon	{ get { return Instance.m_battleLogIconAtkSprite; } }
	public static Sprite LMC_LogDefIcon	{ get { return Instance.m_battleLogIconDefSprite; } }

	/// <summary>
	/// Mission numbers are one-based: mission 1 reads element 0.
	/// </summary>
	public static Sprite LMC_GetOrderMark(int mission)
	{
		return Instance.m_LMCOrderSprites[mission - 1];
	}

	[SerializeField]
	private Sprite[] m_matchStatusSprites;
	/// <summary>
	/// Status indexes from 0 with no offset.
	/// </summary>
	public static Sprite GetMatchStatusSprite(int status)
	{
		return Instance.m_matchStatusSprites[status];
	}

	[SerializeField]
	private Sprite[] m_battleSpecialTileSprites;
	/// <summary>
	/// One-based: special tile type 1 reads element 0.
	/// </summary>
	public static Sprite LMC_GetBattleSpecialTileSprite(int type)
	{
		return Instance.m_battleSpecialTileSprites[type - 1];
	}

	/// <summary>
	/// Throws KeyNotFoundException for a building type with no SoundPair entry.
	/// </summary>
	public static List<AudioClip> GetBuildingSounds(int type)
	{
		return Instance.m_BuildingSounds[type];
	}
}
