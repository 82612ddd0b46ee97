/*
 * Draws a hero summary: icon, level, an experience bar sized as a fraction of its background's
 * width, and reborn stars. One overload reads a live HeroModel. The other derives level and
 * progress from a total experience value and hides the stars.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class HeroDetailCell : MonoBehaviour
{
	public RawImage heroAvatar;
	public TextMeshProUGUI heroLevel;
	public Image heroExpBar;
	public Image expBarBackground;
	public List<GameObject> stars;

	public void ShowHero(HeroModel hero)
	{
		heroAvatar.texture = UIHelper.GetHeroIcon(hero.Id);	
		heroLevel.text = hero.Level.ToString();
		float ratio = (hero.Level == GameConst.MAX_HERO_LEVEL)?1f:(float)hero.Exp/(float)hero.ExpUp;
		// Bar width scales with the background; at max level the ratio is fixed at 1.
		heroExpBar.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, expBarBackground.rectTransform.rect.size.x * ratio);
		
		stars[0].transform.parent.gameObject.SetActive(hero.RebornCount > 0);
		if (hero.RebornCount > 0)
		{
			// Runs to the larger of RebornCount and stars.Count: existing stars toggle, and extra
			// ones are cloned from stars[0], which i = 0 has just activated. With 3 stars and
			// RebornCount 5, two clones are added.
			for (int i = 0, count = Mathf.Max(hero.RebornCount, stars.Count); i < count; ++i)
			{
				if (i < stars.Count)
				{
					stars[i].SetActive(i < hero.RebornCount);
				}
				else
				{
					GameObject star = Instantiate(stars[0]);
					star.transform.SetParent(stars[0].transform.parent, false);
					stars.Add(star);
				}
			}
		}	
	}

	public void ShowHero(UpdateHeroCell hero)
	{
		heroAvatar.texture = UIHelper.GetHeroIcon(hero.HeroId);
		float ratio = 1f;
		int levelBefore = DataHelper.HeroLevelFromExp(hero.BeforeExp);
		heroLevel.text = levelBefore.ToString();
		if (levelBefore < GameConst.MAX_HERO_LEVEL)
		{
			HeroExpInfo expInfo = HeroExpInfo.mapInfo[levelBefore];
			// Progress inside the level: BeforeExp 1500 with thresholds 1000 and 2000 gives
			// 500/1000 = 0.5; at max level the ratio stays 1.
			int exp = hero.BeforeExp - expInfo.Exp;
			int upExp = HeroExpInfo.mapInfo[levelBefore+1].Exp - expInfo.Exp;
			ratio = (float)exp/(float)upExp;
		}
		heroExpBar.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, expBarBackground.rectTransform.rect.size.x * ratio);
		stars[0].transform.parent.gameObject.SetActive(false);
	}
}
