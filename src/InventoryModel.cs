/*
 * Keeps the player's inventory as four synced maps, holding item counts and gem counts keyed by
 * id, equipment objects, and hero attributes, plus three int size values. The constructor
 * registers the size ints as offsets and the maps as object slots, then installs a fresh map in
 * each slot. The counting helpers walk the maps' Dictionary views and skip entries whose count is
 * zero or less, and the single-id lookups fall back to 0 for absent ids. ItemCell is a separate
 * positional int array describing one item cell.
 */
using System;
using System.Collections.Generic;

public class InventoryModel : SyncModel
{
    public const int _ITEMS = 0;
    public const int _CLOTHES = 1;
    public const int _GEMS = 2;
    public const int _ITEM_SIZE = 3;
    public const int _CLOTHES_SIZE = 4;
    public const int _GEM_SIZE = 5;
    public const int _ATTRIBUTES = 20;

    public const int OBJ_ITEMS = 0;
    public const int OBJ_CLOTHES = 1;
    public const int OBJ_GEMS = 2;
    public const int OBJ_ATTRIBUTES = 3;
    public const int OBJ_COUNT = 4;

    static int OFF_ITEM_SIZE, OFF_CLOTHES_SIZE, OFF_GEM_SIZE;
    public const int INT_COUNT = 3;

    public InventoryModel()
        : base(cIntCount: INT_COUNT, cObjCount: OBJ_COUNT)
    {
        // Equipment lives under the _CLOTHES id and slot, so EquipmentSize reads the clothes-size
        // offset.
        OFF_CLOTHES_SIZE = AddPropertyInt(_CLOTHES_SIZE);
        OFF_GEM_SIZE = AddPropertyInt(_GEM_SIZE);
        OFF_ITEM_SIZE = AddPropertyInt(_ITEM_SIZE);

        RegisterPropertyIndex(_ITEMS, OBJ_ITEMS);
        RegisterPropertyIndex(_CLOTHES, OBJ_CLOTHES);
        RegisterPropertyIndex(_GEMS, OBJ_GEMS);
        RegisterPropertyIndex(_ATTRIBUTES, OBJ_ATTRIBUTES);

        Items = new SyncMapPrimitive<int>();
        SetObject(OBJ_ITEMS, Items);
        Gems = new SyncMapPrimitive<int>();
        SetObject(OBJ_GEMS, Gems);

        //Load equipment
        this.Equipments = new SyncMapSyncObject<Equipment>();
        SetObject(OBJ_CLOTHES, this.Equipments);

        //Attributes
        Attributes = new SyncMapSyncObject<HeroAttributes>();
        SetObject(OBJ_ATTRIBUTES, Attributes);
    }
    public SyncMapPrimitive<int> Items { get; private set; }
    public SyncMapPrimitive<int> Gems { get; private set; }
    public SyncMapSyncObject<Equipment> Equipments { get; private set; }
    public SyncMapSyncObject<HeroAttributes> Attributes { get; private set; }
    public int EquipmentSize { get { return GetPropInt(OFF_CLOTHES_SIZE); } }
    public int ItemSize { get { return GetPropInt(OFF_ITEM_SIZE); } }
    public int GemSize { get { return GetPropInt(OFF_GEM_SIZE); } }
    /// <summary>
    /// Counts gem ids holding a positive amount; for {1:3, 2:0, 5:1} it returns 2.
    /// </summary>
    public int NumGemSlots()
    {
        int i = 0;
        foreach (var kvp in Gems.Dictionary)
        {
            if (kvp.Value <= 0)
                continue;
            i++;
        }
        return i;
    }
    public int NumItemSlots()
    {
        int i = 0;
        ItemInfo info;
        foreach (var kvp in Items.Dictionary)
        {
            if (kvp.Value <= 0)
                continue;
            // An id missing from ItemInfo.mapInfo is counted; a known id counts only when its info
            // is non-null with Slot above 0, so an unknown id holding 2 counts while a known item
            // with Slot 0 does not.
            if (
                (ItemInfo.mapInfo.TryGetValue(kvp.Key, out info) == false)
                ||
                (info != null && info.Slot > 0)
            )
            {
                i++;
            }
        }
        return i;
    }

    public HeroAttributes GetEquipAttributes(int equipId)
    {
        return Attributes[equipId];
    }
    public int GetGemCount(int gemId)
    {
        int amount = 0;
        // TryGetValue leaves amount at 0 when the id is absent, so a missing gem reads as zero.
        Gems.Dictionary.TryGetValue(gemId, out amount);
        return amount;
    }
    public int GetItemCount(int itemId)
    {
        int amount = 0; ;
        Items.Dictionary.TryGetValue(itemId, out amount);
        return amount;
    }
}

/// <summary>
/// Reads one item cell by position: 0 is the type, 1 the quantity and 2 the view-only flag, where
/// any positive value sets ViewOnly.
/// </summary>
public class ItemCell : SyncArrayPrimive<int>
{
    public const int _ITEM_TYPE = 0;
    public const int _QUANTITY = 1;
    public const int _VIEW_ONLY = 2;

    public ItemCell() : base() { }
    public int Type { get { return this[_ITEM_TYPE]; } }
    public int Quantity { get { return this[_QUANTITY]; } }
    public bool ViewOnly { get { return this[_VIEW_ONLY] > 0; } }
}
