/*
 * Lets the player assign one hero to each base on a map and confirm the result. ShowSetup clones
 * the incoming forces and fills the hero list. It then selects the tab for the requested base,
 * which reaches ShowBase through OnTabChanged, and locks tabs past the number of bases. A hero
 * picked in the list comes back through SelectHeroCell, which strips that hero from every other
 * base before the fighting page assigns it to the current one. Confirm passes the edited clone to
 * the caller.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class SetupFightingBaseUI : UIController, HeroSelectListDelegate
{
	public const int POOL_PAGES_COUNT = 3;
	public FightingBasePageUI fightingPage;
	public HeroSelectList heroSelectList;
	public Toggle[] toggles;
	public GameObject[] objLocks;
	public RawImage[] deployedHeroes;
	public GameObject[] deployedGroups;

	/// <summary>
	/// Working forces keyed by base index, edited in place by ShowAssignHero and shared with
	/// fightingPage and the confirm callback.
	/// </summary>
	private ArmyForceParams forcesData;
	private DialogAnim dialogAnim;
	#region GAMEPLAY
	private Action<ArmyForceParams> _onConfirm;
	private int _mapId;
	private int _numBases;
	/// <summary>
	/// Index of the tab last shown; ShowAssignHero treats this base as the assignment target.
	/// </summary>
	private int currentBaseId;
	private SyncArrayPrimive<long> _totalSoldiers;
	private List<HeroModel> _listHeroes;
	#endregion


	public void ShowSetup(int mapId, int baseId, SyncArrayPrimive<long> totalSoldiers, int numBases, ArmyForceParams forces, List<HeroModel> heroes, Action<ArmyForceParams> onConfirm, Action onClose)
	{
		dialogAnim.PlayShow(onClose);

		_onConfirm = onConfirm;
		forcesData = forces.Clone<ArmyForceParams>();
		
		_mapId = mapId;
		_numBases = numBases;
		_totalSoldiers = totalSoldiers;

		_listHeroes = heroes;
		heroSelectList.selectDelegate = this;
		heroSelectList.Show(_listHeroes, selectedHeroId: 0, onlyOne: true, clickToAssign: true);

		// Setting isOn to a value it already has raises no change event, so an already-on tab gets
		// OnTabChanged called directly and ShowBase still runs. A baseId outside the toggle range
		// selects no tab.
		int tabIndex = baseId;
		for (int i = 0; i < toggles.Length; ++i)
		{
			if (i == tabIndex)
			{
				if (toggles[i].isOn)
					OnTabChanged(toggles[i]);
				else
					toggles[i].isOn = true;
				break;
			}
		}

		// Example: numBases 2 with three toggles leaves tabs 0 and 1 usable and shows the lock on
		// tab 2.
		for (int i = 0; i < toggles.Length; ++i)
		{
			toggles[i].interactable = (i < numBases);
			objLocks[i].SetActive(i >= numBases);
		}

		RefreshHeroIcons();
	}

	public void Close()
	{
		dialogAnim.Close();
	}

	public void Confirm()
	{
		_onConfirm(forcesData);
	}

	public void SelectHeroCell(HeroSelectCell selectCell)
	{
		ShowAssignHero(selectCell.Index);
	}

	/// <summary>
	/// Swaps sprite and text colour for both states, but only a toggle turning on shows its base,
	/// found by its position in toggles.
	/// </summary>
	public void OnTabChanged(Toggle toggle)
	{
		if (toggle.isOn)
		{
			toggle.image.sprite = toggle.spriteState.highlightedSprite;
			toggle.GetComponentInChildren<TMPro.TextMeshProUGUI>().color = CaldaRenAssets.ColorTabOn;
			for (int i = 0; i < toggles.Length; ++i)
			{
				if (toggle == toggles[i])
				{
					ShowBase(i);
					break;
				}
			}
		}
		else
		{
			toggle.image.sprite = toggle.spriteState.disabledSprite;
			toggle.GetComponentInChildren<TMPro.TextMeshProUGUI>().color = CaldaRenAssets.ColorTabOff;
		}
	}

	public void OnTogglePointerEnter(Toggle toggle)
	{
		toggle.GetComponentInChildren<TMPro.TextMeshProUGUI>().color = CaldaRenAssets.ColorTabOn;
	}

	public void OnTogglePointerExit(Toggle toggle)
	{
		toggle.GetComponentInChildren<TMPro.TextMeshProUGUI>().color = toggle.isOn ? CaldaRenAssets.ColorTabOn : CaldaRenAssets.ColorTabOff;
	}

	/// <summary>
	/// Reports whether any base in the working forces already holds this hero; a null hero is never
	/// busy.
	/// </summary>
	public bool IsHeroBusy(HeroModel hero)
	{
		if (hero != null)
		{
			foreach (var entry in forcesData.Dictionary)
			{
				if (entry.Value.HeroId == hero.Id)
					return true;
			}
		}
		return false;
	}

	private void ShowBase(int baseId)
	{
		currentBaseId = baseId;
		fightingPage.ShowSetup(_mapId, baseId, _listHeroes, _totalSoldiers, forcesData);
	}

	/// <summary>
	/// The hero list is registered as an active listener here, once, rather than on each ShowSetup.
	/// </summary>
	void Awake()
	{
		dialogAnim = GetComponent<DialogAnim>();
		RegisterActiveListener(heroSelectList);
	}

	void RefreshHeroIcons()
	{
		// Only bases that are both unlocked and backed by a toggle get an icon; HeroId 0 means an
		// empty base and hides its group.
		int iLen = Mathf.Min(toggles.Length, _numBases);
		for (int i = 0; i < iLen; ++i)
		{

			PackTroopParams troop = forcesData.GetTroop(i);
			deployedGroups[i].SetActive(troop.HeroId > 0);
			if (troop.HeroId > 0)
			{
				deployedHeroes[i].texture = UIHelper.GetHeroIcon(troop.HeroId);
			}
		}
	}

	/// <summary>
	/// idx comes from the list cell and may give a null hero, in which case no base is cleared.
	/// </summary>
	void ShowAssignHero(int idx)
	{
		HeroModel heroPreSelect = heroSelectList.GetHero(idx);

		if (heroPreSelect != null)
		{
			// Resets every field of other bases holding this hero. Example: hero 5 on base 0 and
			// currentBaseId 2 leaves base 0 all zeros.
			foreach (var entry in forcesData.Dictionary)
			{
				if (entry.Key != currentBaseId && entry.Value.HeroId == heroPreSelect.Id)
				{
					entry.Value.HeroId = 0;
					entry.Value.ChienPhapId = 0;
					entry.Value.SoldierId = 0;
					entry.Value.DeployedNumber = 0;
				}
			}
		}

		fightingPage.ShowAssignHero(heroPreSelect, true);

		// Icons and the list are refreshed afterwards so the moved hero and its busy state show at
		// once.
		RefreshHeroIcons();
		heroSelectList.RefreshVisible();
	}
}
