/// <summary>
/// Reward kinds, the first number of a reward entry.
/// </summary>
public enum GoodsType {
    // Joined to GiftCellType.
    Equipment = GiftCellType.GCELL_CLOTHES
}
