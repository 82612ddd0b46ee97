/*
 * Shows a guild war deployment dialog around a battle map prefab created under mapTrans. ShowSetup
 * clones the given forces and builds a soldier pool in which each soldier type with a positive
 * level has 99999 available. It passes both to the map together with callbacks that refresh the
 * summary and grow the troop size. The summary shows deployed heroes against base count, deployed
 * against maximum soldiers, and a power figure from the summed hero power. OnUIRemoved destroys
 * the map, so ShowSetup must run before it.
 */
using UnityEngine;
using System;
using Utility;

public partial class SetupGuildWarUI : UIController
{
	public TMPro.TextMeshProUGUI numHeroes;
	public TMPro.TextMeshProUGUI numSoldiers;
	public TMPro.TextMeshProUGUI forcesPower;

	public Transform mapTrans;

	private Action<ArmyForceParams> _onConfirm;
	private FightingMap fightingMap;
	private ArmyForceParams forcesData;
	private int _numBases;
	private DialogAnim dialogAnim;
	#region UNITY
	void Awake()
	{
		dialogAnim = GetComponent<DialogAnim>();
	}

	/// <summary>
	/// Relies on fightingMap having been created by ShowSetup.
	/// </summary>
	public override void OnUIRemoved()
	{
		_onConfirm = null;

		UnregisterActiveListener(fightingMap);
		Destroy(fightingMap.gameObject);
		forcesData = null;
	}
	#endregion
	#region LISTENERS
	public void ShowSetup(ArmyForceParams warForceData, Action<ArmyForceParams> onConfirm, Action onClose)
	{
		ClientModel client = GameFlow.Instance.ClientModel;
		_onConfirm = onConfirm;
		dialogAnim.PlayShow(onClose);

		_numBases = client.BattleData.TroopSize;
		// The map is loaded from battle map path 12, the same id later passed to ShowMap.
		fightingMap = GameObject.Instantiate<FightingMap>(Resources.Load<FightingMap>(LocalizeHelper.GetBattleMapPath(12)));
		fightingMap.transform.SetParent(mapTrans, true);
		fightingMap.transform.localPosition = Vector3.zero;
		fightingMap.transform.localScale = Vector3.one;

		PackSoldierLevel soldierLevel = client.BattleData.SoldierLevel;
		// The pool has one slot per soldier level entry; types with level 0 stay at zero.
		SyncArrayPrimive<long> totalSoldiers = new SyncArrayPrimive<long>(soldierLevel.Count);
		for (int i = 0; i < soldierLevel.Count; ++i)
		{
			if (soldierLevel[i] > 0)
				totalSoldiers[i] = 99999;
		}


		this.forcesData = warForceData.Clone<ArmyForceParams>();
		fightingMap.ShowMap(
			12, this.forcesData,
			totalSoldiers, _numBases, true,
			RefreshOverviewInfo,
			MapSizeUpdated);

		RefreshOverviewInfo();
		RegisterActiveListener(fightingMap);
	}
	public void SetNPCMapName(string npcMap)
	{
		fightingMap.SetMapName(npcMap);
	}

	public void Close()
	{
		dialogAnim.Close();
	}

	public void Confirm()
	{
		_onConfirm(forcesData);
	}
	#endregion
	#region RPC
	#endregion
	#region GAME LOGIC

	void RefreshOverviewInfo()
	{
		numHeroes.text = string.Format("{0}/{1}", DataHelper.NumDeployHeroes(forcesData, null), _numBases);
		ClientModel _client = GameFlow.Instance.ClientModel;
		int maxDeploySoldiers = DataHelper.NumMaxDeploySoldiers(forcesData, _client);
		int numDeploySoldiers = DataHelper.NumDeploySoldiers(forcesData);
		numSoldiers.text = string.Format("{0}/{1}", StringHelper.FormatNumber(numDeploySoldiers), StringHelper.FormatNumber(maxDeploySoldiers));

		// Heroes not found in the client model add nothing to the power total.
		int power = 0;
		foreach (var entry in forcesData.Dictionary)
		{
			int heroId = entry.Value.HeroId;
			if (heroId > 0)
			{
				HeroModel hero = _client.GetHero(heroId);
				if (hero != null)
					power += hero.Power;
			}
		}
		forcesPower.text = StringHelper.FormatNumberDecimal(DataHelper.LMC_PowerForces(_client, power));
	}

	/// <summary>
	/// Acts only when the battle troop size has grown. Example: _numBases 3 and TroopSize 5 add
	/// empty PackTroopParams(7) entries for keys 3 and 4 if they are missing, then pass the forces
	/// and 5 to cb. An equal or smaller size does nothing.
	/// </summary>
	void MapSizeUpdated(Action<ArmyForceParams, int> cb)
	{
		BattleModel battle = GameFlow.Instance.ClientModel.BattleData;
		if (_numBases < battle.TroopSize)
		{
			_numBases = battle.TroopSize;
			for (int i = 0; i < _numBases; ++i)
			{
				int baseId = i;
				if (!forcesData.Dictionary.ContainsKey(baseId))
					forcesData.Dictionary.Add(baseId, new PackTroopParams(7));
			}
			cb(forcesData, _numBases);
		}
	}

	#endregion
}
