/*
 * Shows an equipment's per-hero bonus twice: once as the effect without the hero and once as the
 * effect with it. The second line and the hero name are greyed out unless the bonus hero is the
 * item's owner. Show passes the current bonus ids and ShowNext passes the next ones; both go
 * through ShowInfo.
 */
using UnityEngine;
using TMPro;

public class PerHeroEquipView : MonoBehaviour {
	public AttributeStat statEquip;
	public AttributeStat statHero;
	public TextMeshProUGUI heroName;

	//-----------------
	public void Show(Equipment equip, int PerEffectWithHero, int PerEffectWithoutHero, int ownerId) {
		ShowInfo(equip.PerHeroId, equip.PerEffectId, PerEffectWithHero, PerEffectWithoutHero, ownerId);
	}
	//---------------
	public void ShowNext(Equipment equip, int NextPerEffectWithHero, int NextPerEffectWithoutHero, int ownerId) {
		ShowInfo(equip.NextPerHeroId, equip.NextPerEffectId, NextPerEffectWithHero, NextPerEffectWithoutHero, ownerId);
	}

	//Private /////////////////////////////////////////////////////////////////
	void ShowInfo(int PerHeroId, int PerEffectId, int PerEffectWithHero, int PerEffectWithoutHero, int ownerId) {
		//STAT WITHOUT HERO
		statEquip.ShowStat(PerEffectId, PerEffectWithoutHero);

		//STAT WITH HERO
		bool isAvailablePer = (PerHeroId == ownerId);//Đã được trang bị
		// The with-hero stat is always filled in; the lines after only change how it looks.
		statHero.ShowStat(PerEffectId, PerEffectWithHero);
		
		statHero.statIcon.material = !isAvailablePer ? CaldaRenAssets.GrayscaleMaterial : CaldaRenAssets.UIDefaultMaterial;
		statHero.statType.color = !isAvailablePer ? new Color(90.0f/255.0f, 90.0f/255.0f, 90.0f/255.0f) : new Color(232.0f/255.0f, 209.0f/255.0f, 142.0f/255.0f);
		statHero.statValue.color = !isAvailablePer ? new Color(90.0f/255.0f, 90.0f/255.0f, 90.0f/255.0f) : Color.green;
		
		if(isAvailablePer) {
			UIHelper.SetHeroName(heroName, HeroInfo.mapInfo[PerHeroId], "({0})");
		} else {
			heroName.text = string.Format("({0})", HeroInfo.mapInfo[PerHeroId].Name);
			// The vertex gradient is turned off so the single grey color applies across the whole
			// name.
			heroName.enableVertexGradient = false;
			heroName.color = new Color(90.0f/255.0f, 90.0f/255.0f, 90.0f/255.0f);
		}
	}
}
