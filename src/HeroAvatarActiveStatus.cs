/*
 * Shows a hero's icon and name, switching the icon to a grayscale material when inactive and
 * toggling a separator line.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class HeroAvatarActiveStatus : MonoBehaviour 
{
	public RawImage avatar;
	public TextMeshProUGUI heroName;
	public GameObject objLine;

	public void SetHero(HeroInfo hero, bool active = true, bool line = true)
	{
		avatar.texture = UIHelper.GetHeroIcon(hero.id);
		if (active)
		{
			avatar.material = CaldaRenAssets.UIDefaultClipMaterial;
		}
		else
		{
			Material mat = CaldaRenAssets.GrayscaleMaterial;
			avatar.material = mat;
		}
		objLine.SetActive(line);
		heroName.text = UIHelper.HeroName(hero);
	}
}
