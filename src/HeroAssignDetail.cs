/*
 * Fills a hero detail panel: summary cell, name, four stat lines, skill name, description and
 * icon, plus a proficiency percentage. When no hero is given, an empty placeholder is shown
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class HeroAssignDetail : MonoBehaviour
{
	public HeroDetailCell heroDetail;
	public TextMeshProUGUI heroName;
	public TextMeshProUGUI strength;
	public TextMeshProUGUI intelligence;
	public TextMeshProUGUI agility;
	public TextMeshProUGUI soldier;
	public TextMeshProUGUI proficiency;

	public Image skillIcon;
	public TextMeshProUGUI skillName;
	public TextMeshProUGUI skillInfo;

	public GameObject objHeroDetail;
	public GameObject objHeroEmpty;

	public void ShowHero(HeroModel hero)
	{
		// Exactly one panel is visible; null shows the placeholder and skips every field.
		objHeroDetail.SetActive(hero != null);
		objHeroEmpty.SetActive(hero == null);
		if (hero != null)
		{
			UIHelper.SetHeroName(heroName, hero);
			heroDetail.ShowHero(hero);
			// The age effect is computed once and passed to all four stat lines, each pairing a
			// level-derived value with the hero's base value.
			int age = DataHelper.HeroAgeEffect(hero);
			strength.text = UIHelper.HeroStats(DataHelper.HeroLevelStrength(hero), hero.Strength, age);
			intelligence.text = UIHelper.HeroStats(DataHelper.HeroLevelIntelligence(hero), hero.Intelligence, age);
			agility.text = UIHelper.HeroStats(DataHelper.HeroLevelAgility(hero), hero.Agility, age);
			soldier.text = UIHelper.HeroStats(DataHelper.HeroLevelSoldiers(hero), hero.SoldiersBase, age);
			UIHelper.SetHeroSkill(skillName, hero);
			skillInfo.text = SkillOfHeroInfo.mapInfo[hero.KyNang.Id].Description;
			skillIcon.sprite = UIHelper.GetSkillIcon(hero.KyNang.Id);
		}
	}

	public void SetProficiency(int prof)
	{
		// Whole-number percent, e.g. 75 shows 75%.
		proficiency.text = string.Format("{0}%", prof);
	}
}
