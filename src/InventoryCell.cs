/*
 * Draws one inventory slot in one of two layouts. The equipment layout has a level, a star row,
 * three gem sockets and a hero tag; the seal layout has its own level label and an enchant badge.
 * Show picks the layout from the item's type, while the two Overview methods draw the same layouts
 * from plain values. Each layout switches off the other's widgets because one cell can show either
 * kind in turn, and optional references are null-checked.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;
using TMPro;

public class InventoryCell : MonoBehaviour
{
	public GameObject objNone;
	public GameObject objContent;
	public Image equipBorder;
	public Image equipIcon;
	public TextMeshProUGUI equipLevel;
	public TextMeshProUGUI sealLevel; // dùng cho ngọc rồng
	public GameObject equipGroupStar;
	/// <summary>
	/// ShowEquipmentOverview toggles indices 0 to 4 directly, so it needs at least five entries;
	/// ShowEquip follows the array length.
	/// </summary>
	public GameObject[] equipStars;
	public GameObject objHintLevelUp; // trang bị đủ cấp cường hóa, nâng cấp nhắc
	public GameObject objHintSealLevelUp; // tại thời điểm lựa chọn ngọc, ngọc đủ cấp nâng cấp nhắc
	/// <summary>
	/// When non-empty, the equipment paths address entries 0, 1 and 2, so it then needs at least
	/// three.
	/// </summary>
	public Image[] equipGems;
	public TextMeshProUGUI sealEnchantLevel;
	public TextMeshProUGUI equipName;
	public GameObject objUnplug; // dùng cho trang bị trong túi đồ
	public GameObject objSelected;
	public GameObject objPerEquipHeroActive;
	public GameObject objPerEquip;

	/// <summary>
	/// The grid screens split this flat position back into row = Index / 5 and column = Index % 5.
	/// </summary>
	public int Index
	{ get; set; }

	/// <summary>
	/// Each gem argument follows one rule: negative hides the socket, zero shows an empty socket,
	/// and positive shows that gem's icon, so the default of -1 hides all three.
	/// </summary>
	public void ShowEquipmentOverview(int equipId, int level, int quality, int star, int Geme1 = -1, int Geme2 = -1, int Geme3 = -1, int totalExp = 0, int perHeroId = 0, int ownerId = 0)
	{
		equipIcon.sprite = UIHelper.GetEquipmentIcon(equipId);
		equipBorder.sprite = UIHelper.GetEquipmentBorder(quality);
		if (sealLevel != null)
		{
			sealLevel.gameObject.SetActive(false);
		}
		if (sealEnchantLevel != null)
		{
			sealEnchantLevel.transform.parent.gameObject.SetActive(false);
		}

		equipLevel.gameObject.SetActive(true);
		equipLevel.text = level.ToString();
		equipGroupStar.SetActive(true);
		// Unlike ShowEquip, the star group stays visible even at zero stars; with star = 3,
		// indices 0 to 2 light and 3 and 4 stay off.
		for (var i = 0; i < 5; i++)
		{
			equipStars[i].SetActive(i < star);
		}

		if (objHintSealLevelUp != null)
			objHintSealLevelUp.SetActive(false);
		// The upgrade hint shows only while the level is below the cap that EquipmentLevelMax
		// derives from level, quality and totalExp.
		if (objHintLevelUp != null)
			objHintLevelUp.SetActive(level < DataHelper.EquipmentLevelMax(level, quality, totalExp));
		// show gems
		if (equipGems.Length > 0)
		{
			// The parent is the socket frame and the image itself is the gem, so an id of 0 leaves
			// an empty visible socket.
			equipGems[0].transform.parent.gameObject.SetActive(Geme1 >= 0);
			equipGems[0].transform.gameObject.SetActive(Geme1 > 0);
			if (Geme1 > 0)
				equipGems[0].sprite = UIHelper.GetGemIcon(Geme1);
			equipGems[1].transform.parent.gameObject.SetActive(Geme2 >= 0);
			equipGems[1].transform.gameObject.SetActive(Geme2 > 0);
			if (Geme2 > 0)
				equipGems[1].sprite = UIHelper.GetGemIcon(Geme2);
			equipGems[2].transform.parent.gameObject.SetActive(Geme3 >= 0);
			equipGems[2].transform.gameObject.SetActive(Geme3 > 0);
			if (Geme3 > 0)
				equipGems[2].sprite = UIHelper.GetGemIcon(Geme3);
		}

		if (equipName != null)
		{
			// equipId must be a key in ClothesInfo.mapInfo whenever a name label is assigned.
			UIHelper.SetEquipmentName(equipName, ClothesInfo.mapInfo[equipId], quality);
		}

		if (objPerEquip != null)
		{
			// Any positive perHeroId shows the tag, and the active variant also needs a matching
			// owner: perHeroId 7 with ownerId 7 lights both, while ownerId 0 lights only the plain
			// tag.
			objPerEquip.SetActive(perHeroId > 0);
			if (objPerEquipHeroActive != null)
			{
				objPerEquipHeroActive.SetActive(perHeroId > 0 && ownerId == perHeroId);
			}
		}
	}

	// dùng riêng cho ngọc rồng
	public void ShowSealOverview(int type, int level, int quality, int totalExp, int enchantLevel)
	{
		// sealLevel and sealEnchantLevel are used without null checks, so cells that show seals
		// must have both assigned.
		if (equipLevel != null)
		{
			equipLevel.gameObject.SetActive(false);
		}
		sealLevel.gameObject.SetActive(true);
		sealLevel.text = level.ToString();

		equipBorder.sprite = UIHelper.GetSealBorder(quality);
		equipIcon.sprite = UIHelper.GetEquipmentIcon(type);
		equipGroupStar.SetActive(false);
		if (objHintLevelUp != null)
			objHintLevelUp.SetActive(false);
		if (objHintSealLevelUp != null)
			objHintSealLevelUp.SetActive(level < DataHelper.EquipmentLevelMax(level, quality, totalExp));
		// The badge frame hides at enchant level 0, and its text is only rewritten above 0, so old
		// text may remain under the hidden frame.
		sealEnchantLevel.transform.parent.gameObject.SetActive(enchantLevel > 0);
		if (enchantLevel > 0)
		{
			sealEnchantLevel.text = string.Format("+{0}", enchantLevel);
		}

		RefreshSelected(false);
		if (equipGems.Length > 0)
		{
			for (var i = 0; i < equipGems.Length; i++)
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

	public void Show(Equipment equip, bool selected = false, int ownerId = 0) // ownerId: chủ sở hữu để so sánh với tag pecular và hiển thị tag khi nào hero megre tag cho mình
	{
		// A null equipment shows only the none marker, an empty one shows both the none and unplug
		// markers, and any other item shows the content root.
		if (objUnplug != null)
			objUnplug.SetActive(equip != null && equip.IsEmpty);
		if (objNone != null)
			objNone.SetActive(equip == null || equip.IsEmpty);
		objContent.SetActive(equip != null && !equip.IsEmpty);
		if (equip != null && !equip.IsEmpty)
		{
			// Seal-type items take the seal layout; every other type takes the equipment layout.
			if (equip.EquipmentInfo.Type == (int)EquipmentType.Seal)
				ShowSeal(equip, selected, ownerId);
			else
				ShowEquip(equip, selected, ownerId);
		}
	}

	void ShowEquip(Equipment equip, bool selected, int ownerId = 0) // ownerId: chủ sở hữu để so sánh với tag pecular và hiển thị tag khi nào hero megre tag cho mình
	{
		if (sealLevel != null)
		{
			sealLevel.gameObject.SetActive(false);
		}
		if (sealEnchantLevel != null)
		{
			sealEnchantLevel.transform.parent.gameObject.SetActive(false);
		}
		equipLevel.gameObject.SetActive(true);
		equipLevel.text = equip.Level.ToString();

		this.equipBorder.sprite = UIHelper.GetEquipmentBorder(equip.Quality);
		this.equipIcon.sprite = UIHelper.GetEquipmentIcon(equip.ItemType);
		// Here the star group hides at zero stars, and the loop covers every star object present.
		this.equipGroupStar.SetActive(equip.Star > 0);

		for (var i = 0; i < equipStars.Length; i++)
			this.equipStars[i].SetActive(i < equip.Star);

		if (objHintSealLevelUp != null)
			objHintSealLevelUp.SetActive(false);
		if (objHintLevelUp != null)
			objHintLevelUp.SetActive(equip.Level < DataHelper.EquipmentLevelMax(equip));
		if (equipGems.Length > 0)
		{
			equipGems[0].transform.parent.gameObject.SetActive(equip.Geme1 >= 0);
			equipGems[0].transform.gameObject.SetActive(equip.Geme1 > 0);
			if (equip.Geme1 > 0)
				equipGems[0].sprite = UIHelper.GetGemIcon(equip.Geme1);
			equipGems[1].transform.parent.gameObject.SetActive(equip.Geme2 >= 0);
			equipGems[1].transform.gameObject.SetActive(equip.Geme2 > 0);
			if (equip.Geme2 > 0)
				equipGems[1].sprite = UIHelper.GetGemIcon(equip.Geme2);
			equipGems[2].transform.parent.gameObject.SetActive(equip.Geme3 >= 0);
			equipGems[2].transform.gameObject.SetActive(equip.Geme3 > 0);
			if (equip.Geme3 > 0)
				equipGems[2].sprite = UIHelper.GetGemIcon(equip.Geme3);
		}

		RefreshSelected(selected);

		if (objPerEquip != null)
		{
			objPerEquip.SetActive(equip.PerHeroId > 0);
			if (objPerEquipHeroActive != null)
			{
				objPerEquipHeroActive.SetActive(equip.PerHeroId > 0 && ownerId == equip.PerHeroId);
			}
		}
	}

	void ShowSeal(Equipment equip, bool selected, int ownerId = 0)
	{
		if (equipLevel != null)
		{
			equipLevel.gameObject.SetActive(false);
		}
		sealLevel.gameObject.SetActive(true);
		sealLevel.text = equip.Level.ToString();

		this.equipBorder.sprite = UIHelper.GetSealBorder(equip.Quality);
		this.equipIcon.sprite = UIHelper.GetEquipmentIcon(equip.ItemType);
		this.equipGroupStar.SetActive(false);
		if (objHintLevelUp != null)
			objHintLevelUp.SetActive(false);
		if (objHintSealLevelUp != null)
			objHintSealLevelUp.SetActive(equip.Level < DataHelper.EquipmentLevelMax(equip));
		sealEnchantLevel.transform.parent.gameObject.SetActive(equip.SealEnchantLevel > 0);
		if (equip.SealEnchantLevel > 0)
		{
			sealEnchantLevel.text = string.Format("+{0}", equip.SealEnchantLevel);
		}

		RefreshSelected(selected);

		if (equipGems.Length > 0)
		{
			for (var i = 0; i < equipGems.Length; i++)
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

	public void RefreshSelected(bool selected)
	{
		if (objSelected != null)
		{
			objSelected.SetActive(selected);
		}
	}
}
