/*
 * Draws one attribute bonus as its name followed by a green plus value, e.g. +5; the icon is
 * optional.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class HeroBonusRow : MonoBehaviour 
{
	public Image attIcon;
	public TextMeshProUGUI attBonus;

	public void Show(int att, int bonus)
	{
		if (attIcon != null)
		{
			attIcon.sprite = UIHelper.GetAttributeIcon(att);
		}
		attBonus.text = string.Format("{0}: <color=#00ff00>+{1}</color>", AttibuteInfo.mapInfo[att].Name, bonus);
	}
}
