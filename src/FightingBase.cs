/*
 * Draws one battle camp slot: a hero's details, name, ChienPhap and soldier icons with deployed
 * over maximum troops, or a grayed locked state. ShowBase resets the icon to the default material,
 * undoing ShowLocked.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FightingBase : MonoBehaviour {
	public int BaseId;
	public GameObject objContent;
	public Image baseIcon;
	public int campType;
	public GameObject objLocked;
	public TextMeshProUGUI heroName;
	public HeroDetailCell heroDetail;
	public Image chienphap;	// chien phap
	public Image soldierType;
	public TextMeshProUGUI soldiers;		// so quan/quan so

	public void ShowBase(HeroModel hero, int ChienPhapId, int SoldierId, int DeployedNumber, bool isEnemy) {
		objContent.SetActive(hero != null);
		objLocked.SetActive(false);
		
		baseIcon.material = CaldaRenAssets.UIDefaultMaterial;
		baseIcon.sprite = CaldaRenAssets.GetBattleCampIcon(campType, isEnemy);

		if (hero != null) {
			heroDetail.ShowHero(hero);
			UIHelper.SetHeroName(heroName, hero.HeroInfo);
			chienphap.sprite = UIHelper.GetChienPhapIcon(ChienPhapId);
			soldierType.sprite = UIHelper.GetSoldierIcon(SoldierId);

			SoldierInfo soldierInfo = SoldierInfo.mapInfo[SoldierId];
			// Maximum troops is the hero's soldier total divided by the soldier type's unit size;
			// 1200 soldiers at unit 3 allow 400.
			int maxSoldiers = hero.Soliders / soldierInfo.Unit;

			soldiers.text = Utility.StringHelper.FormatNumber(DeployedNumber) + "/" + Utility.StringHelper.FormatNumber(maxSoldiers);
		}
	}

	public void ShowLocked() {
		objContent.SetActive(false);
		objLocked.SetActive(true);

		baseIcon.material = CaldaRenAssets.GrayscaleMaterial;
	}
}
