/*
 * Table row showing a hero summary with one chosen stat's icon and value, keeping its row number
 * in Index for handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Tacticsoft;

public class HeroDetailSelectCell : TableViewCell
{
	public HeroDetailCell heroDetail;
	public Image statType;
	public TextMeshProUGUI statValue;
	
	public int Index {get; private set;}
	
	public void ShowCell(int row, int sType, HeroModel hero)
	{
		Index = row;
		statType.sprite = CaldaRenAssets.GetFilterSprite(sType);
		UIHelper.SetHeroStat(sType, hero, statValue);
		heroDetail.ShowHero(hero);
	}
}
