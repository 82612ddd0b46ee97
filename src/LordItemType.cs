/// <summary>
/// Reward kinds, the first number of a reward entry.
/// </summary>
public enum LordItemType {
    // Joined to GiftCellType.
    ITEM = GiftCellType.GCELL_ITEM
}
