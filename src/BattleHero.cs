/*
 * Shows one hero in battle: portrait, power, soldier icon and an HP slider that starts full. Init
 * records how many soldiers were deployed, and TakeDmg lowers the slider by the share of those
 * soldiers lost; the colour overload only tints the bar before running the plain Init.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utility;

public class BattleHero : MonoBehaviour {
	public RawImage heroImage;
	public Slider sliderHP;
	public Image hpBar; 

	public TextMeshProUGUI heroPower;
	public Image soldierType;

	int deploySoldiers;

	public void Init (HeroModel hero, PackTroopParams force,Color hpColor, bool enterBattle) {
		hpBar.color = hpColor;

		Init (hero, force, enterBattle);
	}

	public void Init (HeroModel hero, PackTroopParams force, bool enterBattle) {
		heroImage.texture = UIHelper.GetHeroIcon (hero.Id);
		sliderHP.value = 1;

		deploySoldiers = force.DeployedNumber;

		heroPower.text = StringHelper.FormatNumberDecimal (hero.Power);
		soldierType.sprite = UIHelper.GetSoldierIcon (force.SoldierId);
		if (enterBattle) {
			ShowDetail ();
		}
	}

	public void ShowDetail () {
		heroPower.transform.parent.gameObject.SetActive (true);
		soldierType.transform.parent.gameObject.SetActive (true);
	}

	/// <summary>
	/// Example: with 200 deployed, losing 50 lowers the slider by 0.25; a Unity Slider clamps the
	/// value at its minimum.
	/// </summary>
	public void TakeDmg (int soldiers) {
		float percent = (float)soldiers / deploySoldiers;
		sliderHP.value -= percent;
	}
}
