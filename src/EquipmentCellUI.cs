/*
 * Fills one equipment or seal cell, either from an Equipment record or from its table rows and
 * values. The overloads that take an Equipment look up the star info and the quality row, then
 * pass them to the overloads that take those parts. ShowEquipment and ShowSeal first call the
 * matching overview method (icon, border, name, level, level-up hint), then fill the stat rows,
 * and the record overloads finish with the gem or extra-effect rows. Both views share the same
 * widgets, so the equipment overview hides the seal level, seal hint and enchant badge, while the
 * seal overview hides stars, gem sockets, the effect area and the per-hero markers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Utility;

public class EquipmentCellUI : MonoBehaviour
{
	public Image equipBorder;
	public Image equipIcon;
	public TextMeshProUGUI equipName;
	public TextMeshProUGUI equipLevel;
	public TextMeshProUGUI sealLevel;
	/// <summary>
	/// Both overview methods index entries 0 to 4 without checking the length, so this needs five
	/// entries; the seal view only skips them when the array is empty.
	/// </summary>
	public GameObject[] equipStars;
	public GameObject objHintLevelUp;
	public GameObject objHintSealLevelUp;
	/// <summary>
	/// When non-empty, the equipment overview indexes entries 0 to 2. Each Image's parent is the
	/// socket and the Image itself is the gem icon.
	/// </summary>
	public Image[] equipGems;
	public GameObject objPerEquipHeroActive;
	public GameObject objPerEquip;
	public TextMeshProUGUI sealEnchantLevel;

	public void ShowEquipOverview (Equipment equipment, int ownerId = 0)
	{
		ClothesStarInfo starInfo = DataHelper.GetEquipStarInfo (equipment);
		QualityInfo qualityInfo = QualityInfo.mapInfo [equipment.Quality];
		ShowEquipOverview(equipment.EquipmentInfo, starInfo, equipment.Level, qualityInfo, equipment.Geme1, equipment.Geme2, equipment.Geme3, equipment.TotalExp, equipment.PerHeroId, ownerId);
	}

	public void ShowSealOverview (Equipment equipment)
	{
		ShowSealOverview(equipment.EquipmentInfo, equipment.Quality, equipment.Level, equipment.SealEnchantLevel);
	}

	/// <summary>
	/// Either sealLevel or equipLevel must be assigned, because lvlText is used without a null
	/// check.
	/// </summary>
	public void ShowSealOverview (ClothesInfo EquipmentInfo, int Quality, int Level, int SealEnchantLevel)
	{
		equipIcon.sprite = UIHelper.GetEquipmentIcon(EquipmentInfo.id);
		equipBorder.sprite = UIHelper.GetSealBorder(Quality);

		if (equipName != null)
		{
			UIHelper.SetEquipmentName (equipName, EquipmentInfo, Quality);
		}
		if (equipLevel != null)
		{
			// A dedicated sealLevel text takes over, so equipLevel is hidden. Without one,
			// equipLevel shows the seal level instead.
			equipLevel.gameObject.SetActive(sealLevel == null);
		}
		TextMeshProUGUI lvlText = sealLevel != null ? sealLevel : equipLevel;
		lvlText.gameObject.SetActive(true);
		lvlText.text = Level.ToString ();
		if (objGems != null)
		{
			objGems.SetActive(false);
		}
		if (objHintLevelUp != null)
		{
			// The same fallback applies to the hint: a dedicated seal hint hides the regular one,
			// otherwise the regular hint stands in for it.
			objHintLevelUp.SetActive(objHintSealLevelUp == null);
		}
		GameObject hintSealLevelUp = objHintSealLevelUp != null ? objHintSealLevelUp : objHintLevelUp;
		if (hintSealLevelUp != null)
		{
			// The hint stays on while the level is below SealLevelMax for this quality.
			hintSealLevelUp.SetActive(Level < DataHelper.SealLevelMax(Quality));
		}
		if (sealEnchantLevel != null)
			{
			// The badge's parent is shown only for a positive enchant level, for example level 3
			// shows "+3".
			sealEnchantLevel.transform.parent.gameObject.SetActive(SealEnchantLevel > 0);
			if (SealEnchantLevel > 0)
			{
				sealEnchantLevel.text = String.Format("+{0}", SealEnchantLevel);
			}
		}
		if (equipStars.Length > 0)
		{
			for (int i=0; i<5; i++)
			{
				equipStars[i].SetActive(false);
			}
		}
		if (equipGems.Length > 0)
		{
			for (int i=0; i<equipGems.Length; i++)
			{
				equipGems[i].transform.parent.gameObject.SetActive(false);
			}
		}
		if (objPerEquip != null)
		{
			objPerEquip.SetActive(false);
			if (objPerEquipHeroActive != null)
			{
				objPerEquipHeroActive.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Gem arguments default to -1, which hides that socket entirely. The equipStars loop below has
	/// no length check.
	/// </summary>
	public void ShowEquipOverview (ClothesInfo equipInfo, ClothesStarInfo starInfo, int level, QualityInfo qualityInfo, int Geme1=-1, int Geme2=-1, int Geme3=-1, int totalExp=0, int perHeroId=0, int ownerId=0)
	{
		equipIcon.sprite = UIHelper.GetEquipmentIcon(equipInfo.id);
		equipBorder.sprite = UIHelper.GetEquipmentBorder(qualityInfo.id);

		if (equipName != null)
		{
			UIHelper.SetEquipmentName (equipName, equipInfo, qualityInfo.id);
		}
		// For example, Star = 3 shows stars 0, 1 and 2 and hides stars 3 and 4.
		for (int i=0; i<5; i++)
		{
			equipStars [i].SetActive (i < starInfo.Star);
		}

		if (sealLevel != null)
		{
			sealLevel.gameObject.SetActive(false);
		}
		equipLevel.gameObject.SetActive(true);
		equipLevel.text = level.ToString ();
		if (objHintSealLevelUp != null)
		{
			objHintSealLevelUp.SetActive(false);
		}
		if (objHintLevelUp != null)
		{
			// The cap comes from DataHelper.EquipmentLevelMax, given the current level, quality id
			// and total exp. The hint shows only while level is below it.
			objHintLevelUp.SetActive(level < DataHelper.EquipmentLevelMax (level, qualityInfo.id, totalExp));
		}
		if (sealEnchantLevel != null)
		{
			sealEnchantLevel.transform.parent.gameObject.SetActive(false);
		}

		if (equipGems.Length > 0)
		{
			// Gem values: negative hides the socket, 0 shows an empty socket, and a positive id
			// shows the socket with its icon. For example, Geme2 = 0 leaves socket 1 visible but
			// its icon hidden.
			equipGems [0].transform.parent.gameObject.SetActive (Geme1 >= 0);
			equipGems [0].transform.gameObject.SetActive (Geme1 > 0);
			if (Geme1 > 0)
			{
				equipGems [0].sprite = UIHelper.GetGemIcon (Geme1);
			}

			equipGems [1].transform.parent.gameObject.SetActive (Geme2 >= 0);
			equipGems [1].transform.gameObject.SetActive (Geme2 > 0);
			if (Geme2 > 0)
			{
				equipGems [1].sprite = UIHelper.GetGemIcon (Geme2);
			}

			equipGems [2].transform.parent.gameObject.SetActive (Geme3 >= 0);
			equipGems [2].transform.gameObject.SetActive (Geme3 > 0);
			if (Geme3 > 0)
			{
				equipGems [2].sprite = UIHelper.GetGemIcon (Geme3);
			}
		}

		if (objPerEquip != null)
		{
			// The hero-active marker needs a positive perHeroId equal to ownerId. With the default
			// ownerId 0 it stays hidden.
			objPerEquip.SetActive(perHeroId > 0);
			if (objPerEquipHeroActive != null)
			{
				objPerEquipHeroActive.SetActive(perHeroId > 0 && ownerId == perHeroId);
			}
		}
	}

    /// <summary>
    /// Stat rows: each object is a row container and its text field below receives the value. Rows
    /// are shown only when the matching base stat is positive.
    /// </summary>
    public GameObject objStr;
    public GameObject objInt;
    public GameObject objAgi;
    public GameObject objSoldiers;

    public TextMeshProUGUI equipStr;
    public TextMeshProUGUI equipInt;
    public TextMeshProUGUI equipAgi;
    public TextMeshProUGUI equipSoldiers;

    /// <summary>
    /// Container for the effect rows. The seal overview hides it, and ShowEquipment or ShowSeal
    /// show it again when any gem or extra id is positive. Each effectGems entry needs at least two
    /// TextMeshProUGUI children, which are passed in hierarchy order.
    /// </summary>
    public GameObject objGems;
    public GameObject[]effectGems;

    public void ShowEquipment(Equipment equipment, int ownerId=0, bool devVal = false)
    {
        ClothesStarInfo starInfo = DataHelper.GetEquipStarInfo(equipment);
        QualityInfo qualityInfo = QualityInfo.mapInfo[equipment.Quality];

        ShowEquipment(equipment.EquipmentInfo, starInfo, equipment.Level, qualityInfo, devVal, equipment.Geme1, equipment.Geme2, equipment.Geme3, equipment.TotalExp, equipment.PerHeroId, ownerId);

        // The effect rows are touched only when effectGems is non-empty. In that case objGems must
        // be assigned and there must be three entries.
        if (effectGems.Length > 0)
        {
            // For example, Geme1 = 0, Geme2 = 5, Geme3 = 0 shows the area with only row 1 filled.
            bool totalAreaActive = equipment.Geme1 > 0 || equipment.Geme2 > 0 || equipment.Geme3 > 0;
            objGems.SetActive (totalAreaActive);

            effectGems [0].gameObject.SetActive (equipment.Geme1 > 0);
            if (equipment.Geme1 > 0)
            {
                TextMeshProUGUI[] effTxts = effectGems [0].GetComponentsInChildren<TextMeshProUGUI>();
                UIHelper.SetGemEffectInfo(equipment.Geme1, effTxts[0], effTxts[1]);
            }

            effectGems [1].gameObject.SetActive (equipment.Geme2 > 0);
            if (equipment.Geme2 > 0)
            {
                TextMeshProUGUI[] effTxts = effectGems [1].GetComponentsInChildren<TextMeshProUGUI>();
                UIHelper.SetGemEffectInfo(equipment.Geme2, effTxts[0], effTxts[1]);
            }

            effectGems [2].gameObject.SetActive (equipment.Geme3 > 0);
            if (equipment.Geme3 > 0)
            {
                TextMeshProUGUI[] effTxts = effectGems [2].GetComponentsInChildren<TextMeshProUGUI>();
                UIHelper.SetGemEffectInfo(equipment.Geme3, effTxts[0], effTxts[1]);
            }
        }
    }

    public void ShowSeal(Equipment equipment, int kingdomOwnerId=0, bool devVal = false)
    {
        ClothesStarInfo starInfo = DataHelper.GetEquipStarInfo(equipment);
        SealQualityInfo qualityInfo = SealQualityInfo.mapInfo[equipment.Quality];

        // The kingdom bonus flag is true exactly when kingdomOwnerId equals equipment.SealKingdom.
        // That includes the default 0 when SealKingdom is 0.
        ShowSeal(equipment.EquipmentInfo, starInfo, equipment.Level, equipment.SealEnchantLevel, qualityInfo, devVal, kingdomOwnerId == equipment.SealKingdom);

        if (effectGems.Length > 0)
        {
            // Extra slots follow the gem pattern: a positive id shows its row, which is filled
            // with that slot's id and value.
            bool totalAreaActive = equipment.SealExtra1Id > 0 || equipment.SealExtra2Id > 0 || equipment.SealExtra3Id > 0;
            objGems.SetActive(totalAreaActive);

            effectGems[0].gameObject.SetActive (equipment.SealExtra1Id > 0);
            if (equipment.SealExtra1Id > 0)
            {
                TextMeshProUGUI[] textes = effectGems[0].GetComponentsInChildren<TextMeshProUGUI>();
                UIHelper.SetExtraEffectInfo(textes[0], textes[1], equipment.SealExtra1Id, equipment.SealExtra1Value);
            }

            effectGems [1].gameObject.SetActive (equipment.SealExtra2Id > 0);
            if (equipment.SealExtra2Id > 0)
            {
                TextMeshProUGUI[] textes = effectGems [1].GetComponentsInChildren<TextMeshProUGUI>();
                UIHelper.SetExtraEffectInfo(textes[0], textes[1], equipment.SealExtra2Id, equipment.SealExtra2Value);
            }

            effectGems [2].gameObject.SetActive (equipment.SealExtra3Id > 0);
            if (equipment.SealExtra3Id > 0)
            {
                TextMeshProUGUI[] textes = effectGems[2].GetComponentsInChildren<TextMeshProUGUI>();
                UIHelper.SetExtraEffectInfo(textes[0], textes[1], equipment.SealExtra3Id, equipment.SealExtra3Value);
            }
        }
    }

    /// <summary>
    /// Calls the overview first, so icon, level, stars and gems are set before the stat rows. With
    /// devVal, each shown row displays the star's DevPoint instead of the computed stat.
    /// </summary>
    public void ShowEquipment(ClothesInfo equipInfo, ClothesStarInfo starInfo, int level, QualityInfo qualityInfo, bool devVal = false, int Geme1=-1, int Geme2=-1, int Geme3=-1, int totalExp=0, int perHeroId=0, int ownerId=0)
    {
        ShowEquipOverview(equipInfo, starInfo, level, qualityInfo, Geme1, Geme2, Geme3, totalExp, perHeroId, ownerId);

        objStr.SetActive (equipInfo.Strength > 0);
        if (equipInfo.Strength > 0) 
        {
			// The computed value comes from DataHelper using the info, star, level and quality
			// row, and is formatted by StringHelper.FormatNumberDecimal with a leading "+".
			if (!devVal)
				equipStr.text = "+" + StringHelper.FormatNumberDecimal(DataHelper.EquipmentStrength(equipInfo, starInfo, level, qualityInfo));
			else
				equipStr.text = "+" + starInfo.DevPoint;
        }
        
        objInt.SetActive (equipInfo.Intelligence > 0);
        if (equipInfo.Intelligence > 0) 
        {
			if (!devVal)
				equipInt.text = "+" + StringHelper.FormatNumberDecimal(DataHelper.EquipmentIntelligence(equipInfo, starInfo, level, qualityInfo));
			else
				equipInt.text = "+" + starInfo.DevPoint;
        }

        objAgi.SetActive (equipInfo.Agility > 0);
        if (equipInfo.Agility > 0) 
        {
			if (!devVal)
				equipAgi.text = "+" + StringHelper.FormatNumberDecimal(DataHelper.EquipmentAgility(equipInfo, starInfo, level, qualityInfo));
			else
				equipAgi.text = "+" + starInfo.DevPoint;
        }

        objSoldiers.SetActive (equipInfo.Soldiers > 0);
        if (equipInfo.Soldiers > 0) 
        {
			if (!devVal)
				equipSoldiers.text = "+" + StringHelper.FormatNumberDecimal(DataHelper.EquipmentSoldiers(equipInfo, starInfo, level, qualityInfo));
			else
				equipSoldiers.text = "+" + starInfo.DevPoint;
        }
    }

    /// <summary>
    /// The seal overview takes the quality id in place of the equipment quality. Strength,
    /// intelligence and agility use the quality's Bonus, while soldiers use SoldierBonus.
    /// </summary>
    public void ShowSeal(ClothesInfo equipInfo, ClothesStarInfo starInfo, int level, int sealEnchantLevel, SealQualityInfo qualityInfo, bool devVal = false, bool activeKingdomBonus=false)
    {
        ShowSealOverview(equipInfo, qualityInfo.id, level, sealEnchantLevel);

        ShowStat(objStr, equipStr, equipInfo.Strength, starInfo, level, sealEnchantLevel, qualityInfo.Bonus, devVal, activeKingdomBonus);
        ShowStat(objInt, equipInt, equipInfo.Intelligence, starInfo, level, sealEnchantLevel, qualityInfo.Bonus, devVal, activeKingdomBonus);
        ShowStat(objAgi, equipAgi, equipInfo.Agility, starInfo, level, sealEnchantLevel, qualityInfo.Bonus, devVal, activeKingdomBonus);
        ShowStat(objSoldiers, equipSoldiers, equipInfo.Soldiers, starInfo, level, sealEnchantLevel, qualityInfo.SoldierBonus, devVal, activeKingdomBonus);
    }

    /// <summary>
    /// Shared by all four seal stat rows. It hides the row when baseStat is not positive, otherwise
    /// it writes either the computed pair or the raw DevPoint.
    /// </summary>
    private void ShowStat(GameObject objStat, TextMeshProUGUI equipStat, int baseStat, ClothesStarInfo starInfo, int level, int sealEnchantLevel, int qualityBonus, bool devVal = false, bool activeKingdomBonus=false)
    {
        objStat.SetActive (baseStat > 0);
        if (baseStat > 0)
        {
            if (!devVal)
            {
                // The stat is computed twice with the same inputs, except for the enchant bonus:
                // once with enchant level 0's BonusPercent as the base, and once with the current
                // level's. HeroStats then formats both, with 100 as its third argument.
                // SealEnchantInfo.mapInfo must hold entries for 0 and for sealEnchantLevel.
                int stat = DataHelper.SealAttribute(baseStat, starInfo.DevPoint, SealEnchantInfo.mapInfo[0].BonusPercent, level, qualityBonus, activeKingdomBonus);
                int statEnh = DataHelper.SealAttribute(baseStat, starInfo.DevPoint, SealEnchantInfo.mapInfo[sealEnchantLevel].BonusPercent, level, qualityBonus, activeKingdomBonus);
                equipStat.text = UIHelper.HeroStats(stat, statEnh, 100);
            }
            else
            {
                equipStat.text = "+" + starInfo.DevPoint;
            }
        }
    }
}
