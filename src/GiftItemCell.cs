/*
 * Shows one reward in a slot that holds a separate prefab cell for each kind of prize: resource,
 * item, gem, equipment, hero icon and a random-seal marker. Each ShowGift overload activates the
 * cell that fits its input, deactivates the others, and passes the data to that cell's own show
 * method. The int-array overload picks the cell from a prize-type code in args[0], while the typed
 * overloads pick it from the argument's type. Optional cells are null-checked before they are
 * toggled, but the cell being filled is used directly, so it must be assigned in the prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GiftItemCell : MonoBehaviour 
{
    public GiftResourceCell resourceCell;
    public InventoryItemCell itemCell;
    public InventoryGemCell gemCell;
    public InventoryCell equipCell;
    public RawImage heroCell;
    public GameObject randomSeal;

    /// <summary>
    /// args[0] is a PrizeType value, and the entries after it depend on that type. For Resource,
    /// Item and Gem, args[1] is the id and args[2] the quantity. Every optional cell is toggled
    /// first, so only the one matching args[0] stays active.
    /// </summary>
    public void ShowGift(params int[] args)
    {
        if (resourceCell != null)
            resourceCell.gameObject.SetActive(args[0] == (int)PrizeType.Resource);
        if (itemCell != null)
            itemCell.gameObject.SetActive(args[0] == (int)PrizeType.Item);
        if (equipCell != null)
            equipCell.gameObject.SetActive(args[0] == (int)PrizeType.Equipment);
        if (gemCell != null)
            gemCell.gameObject.SetActive(args[0] == (int)PrizeType.Gem);
        if (heroCell != null)
            heroCell.gameObject.SetActive(args[0] == (int)PrizeType.Hero);
        if (randomSeal != null)
            randomSeal.SetActive(args[0] == (int)PrizeType.RandomSeal);
        // Hero and RandomSeal have no case below, so for them the slot only changes which object
        // is visible. The hero texture is not set on this path.
        switch (args[0])
        {
            case (int)PrizeType.Resource:
                resourceCell.Show(args[1], args[2]);
                break;
            case (int)PrizeType.Item:
                itemCell.ShowItem(args[1], args[2]);
                break;
            case (int)PrizeType.Gem:
                gemCell.ShowGem(args[1], args[2]);
                break;
            case (int)PrizeType.Equipment:
                // Kiem tra la dinh hay khong
                ClothesInfo clothesInfo = ClothesInfo.mapInfo[args[1]];
                
                // The ClothesInfo type of args[1] decides how the equipment args are read. For a
                // talisman, args[2] is the star, args[3] the level, and args[4] goes into the last
                // parameter. Otherwise args[2] is quality, args[3] level and args[4] star, so
                // {Equipment, id, 3, 10, 2} on a non-talisman shows level 10, quality 3, star 2.
                if (clothesInfo.Type == (int)EquipmentType.Talisman)
                {
                    var level = args[3];
                    var star = args[2];
                    equipCell.ShowSealOverview(args[1], level, star, 0, args[4]);
                }
                else
                {
                    // Level, Quality, Star
                    var level = args[3];
                    var quality = args[2];
                    var star = args[4];
                    // The three -1 values sit in the positions where the Equipment overload passes
                    // Geme1 to Geme3.
                    equipCell.ShowEquipmentOverview(args[1], level, quality, star, -1, -1, -1, 0, 0, 0);
                }
                break;
        }
    }

    /// <summary>
    /// The typed overloads hide the other optional cells but never touch randomSeal, so it keeps
    /// whatever state an earlier array call left.
    /// </summary>
    public void ShowGift(ResourceCell resource)
    {
        if (itemCell != null)
            itemCell.gameObject.SetActive(false);
        if (gemCell != null)
            gemCell.gameObject.SetActive(false);
        if (equipCell != null)
            equipCell.gameObject.SetActive(false);
        if (heroCell != null)
            heroCell.gameObject.SetActive(false);
        resourceCell.gameObject.SetActive(true);
        resourceCell.Show(resource.Type, resource.Quantity);
    }

    public void ShowGift(ItemCell item)
    {
        if (resourceCell != null)
            resourceCell.gameObject.SetActive(false);
        if (gemCell != null)
            gemCell.gameObject.SetActive(false);
        if (equipCell != null)
            equipCell.gameObject.SetActive(false);
        if (heroCell != null)
            heroCell.gameObject.SetActive(false);
        itemCell.gameObject.SetActive(true);
        itemCell.ShowItem(item.Type, item.Quantity, true);
    }

    public void ShowGift(GemCell gem)
    {
        if (resourceCell != null)
            resourceCell.gameObject.SetActive(false);
        if (itemCell != null)
            itemCell.gameObject.SetActive(false);
        if (equipCell != null)
            equipCell.gameObject.SetActive(false);
        if (heroCell != null)
            heroCell.gameObject.SetActive(false);
        gemCell.gameObject.SetActive(true);
        gemCell.ShowGem(gem.GemId, gem.Quantity, true);
    }

    public void ShowGift(Equipment equip)
    {
        if (resourceCell != null)
            resourceCell.gameObject.SetActive(false);
        if (itemCell != null)
            itemCell.gameObject.SetActive(false);
        if (gemCell != null)
            gemCell.gameObject.SetActive(false);
        if (heroCell != null)
            heroCell.gameObject.SetActive(false);
        equipCell.gameObject.SetActive(true);
        equipCell.ShowEquipmentOverview(equip.ItemType, equip.Level, equip.Quality, equip.Star, equip.Geme1, equip.Geme2, equip.Geme3, 0, 0, 0);
    }

    public void ShowGift(HeroModel hero)
    {
        if (resourceCell != null)
            resourceCell.gameObject.SetActive(false);
        if (itemCell != null)
            itemCell.gameObject.SetActive(false);
        if (equipCell != null)
            equipCell.gameObject.SetActive(false);
        if (gemCell != null)
            gemCell.gameObject.SetActive(false);
        heroCell.gameObject.SetActive(true);
        // The hero supplies only the icon texture, which UIHelper.GetHeroIcon looks up from its
        // Id.
        heroCell.texture = UIHelper.GetHeroIcon(hero.Id);
    }
}
