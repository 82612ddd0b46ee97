/*
 * Shows a castle that is still being conquered: its name, difficulty stars, enemy hero and power,
 * background, special resource, and four camp troops plus a boss marker. ShowCastle lays out
 * everything that depends only on the castle's static info and then calls Refresh. CastleUI also
 * calls Refresh on its own after a battle, to update the troop states from the new count of taken
 * camps. GetActiveTroop finds the troop the player can act on.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CastleInprogressDetail : UIGroup
{
	public TextMeshProUGUI castleName;
	public GameObject[] diffStars;
	public GameObject enemyTroop;
	public RawImage enemyAvatar;
	public TextMeshProUGUI enemyName;
	public TextMeshProUGUI enemyPower;

	public RawImage background;
	public RawImage benefitBuilding;
	public TextMeshProUGUI buildingName;

	public Slider sliderLandAmount;
	public TextMeshProUGUI totalLand;
	public TextMeshProUGUI emptyLand;
	public TextMeshProUGUI farmLand;
	public TextMeshProUGUI workshopLand;
	public TextMeshProUGUI popLand;
	public TextMeshProUGUI traininggroundLand;

	public GameObject objTroopBoss;

	public CampaignForceTroop[] troops;

	public GameObject[] objMapLayouts;

	CastleInfo castleInfo;

	public void ShowCastle(int id, int numOccupied)
	{
		castleInfo = CastleInfo.mapInfo[id];

		castleName.text = castleInfo.Name;

		// Difficulty is rounded up; for example, 3.2 lights 4 of the ten stars and sets the slider
		// to 0.4. The loop below needs at least ten entries in diffStars.
		int numActiveDiffStars = Mathf.CeilToInt(castleInfo.Difficulty);

		for (int i = 0; i < 10; ++i)
		{
			diffStars[i].SetActive(i < numActiveDiffStars);
		}

		sliderLandAmount.value = numActiveDiffStars /10f;

		HeroInfo heroInfo = HeroInfo.mapInfo[castleInfo.CampNPC];
		UIHelper.SetHeroName(enemyName, heroInfo);
		enemyAvatar.texture = UIHelper.GetHeroIcon(heroInfo.id);
		enemyPower.text = Utility.StringHelper.FormatNumberDecimal(castleInfo.NPCPower);

		background.texture = UIHelper.GetCastleBackground2(castleInfo.Background);
		background.SetMaterialDirty();

		for (int i = 0; i < objMapLayouts.Length; ++i)
		{
			// Background counts from 1: a value of 2 activates layout index 1 and hides the
			// others.
			objMapLayouts[i].SetActive(i + 1 == castleInfo.Background);
		}

		GameObject currentMap = objMapLayouts[castleInfo.Background - 1];

		// default
		for (int i = 0; i < 4; ++i)
		{
			// Children 0 to 3 of the active layout are anchors for the four camp troops, and child
			// 4 is the anchor for the boss. Parenting without keeping the world position and then
			// zeroing localPosition snaps each one onto its anchor.
			troops[i].transform.SetParent(currentMap.transform.GetChild(i), false);
			troops[i].transform.localPosition = UnityEngine.Vector3.zero;
		}
		objTroopBoss.transform.SetParent(currentMap.transform.GetChild(4), false);
		objTroopBoss.transform.localPosition = UnityEngine.Vector3.zero;

		benefitBuilding.gameObject.SetActive(castleInfo.SpecialResource > 0);
		buildingName.gameObject.SetActive(castleInfo.SpecialResource > 0);

		if (castleInfo.SpecialResource > 0)
		{
			CastleSpecialResourceInfo resourceInfo = CastleSpecialResourceInfo.mapInfo[castleInfo.SpecialResource];
			buildingName.text = resourceInfo.Name;
			benefitBuilding.texture = UIHelper.GetCastleBonusResourceBackground(castleInfo.SpecialResource);
			benefitBuilding.SetMaterialDirty();
		}

		Refresh(numOccupied);
	}

	public void Clean()
	{
		castleInfo = null;
	}

	public void Refresh(int numOccupied)
	{
		for (int i = 0; i < 4; ++i)
		{
			// The state is 1 for camps already taken, 0 for the next camp and -1 for later ones;
			// with numOccupied 2, the four camps get 1, 1, 0, -1. The camp number passed counts
			// from 1.
			troops[i].Show(castleInfo.CampForces[i], i + 1, i < numOccupied ? 1 : i == numOccupied ? 0 : -1);
		}

		// The enemy troop appears only once all four camps are taken.
		enemyTroop.SetActive(numOccupied == 4);
	}

	public RectTransform GetActiveTroop()
	{
		RectTransform troopPosition = null;

		// Returns the first troop whose image accepts raycasts; if none does, the enemy troop is
		// used.
		for (int i = 0; i < 4; ++i)
		{
			if (troops[i].troop.raycastTarget)
			{
				troopPosition = troops[i].GetComponent<RectTransform>();
				break;
			}
		}

		if (troopPosition == null)
		{
			troopPosition = enemyTroop.GetComponent<RectTransform>();
		}

		return troopPosition;
	}
}
