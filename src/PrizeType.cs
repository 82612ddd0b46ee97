/// <summary>
/// Reward kinds, the first number of a reward entry.
/// </summary>
public enum PrizeType {
    // Joined to GiftCellType.
    Resource = GiftCellType.GCELL_RESOURCE,
    Item = GiftCellType.GCELL_ITEM,
    Equipment = GiftCellType.GCELL_CLOTHES,
    Gem = GiftCellType.GCELL_GEM,
    Hero = GiftCellType.GCELL_HERO,
    RandomSeal = GiftCellType.GCELL_RANDOM_SEAL
}
