/// <summary>
/// Holds the ids that the sale-off, guild and co loa screens need.
/// </summary>
public class DramaAward {
    /// <summary>
    /// Reward kind, resource and price ids, as each screen uses them.
    /// </summary>
    public enum RewardType {
        // Joined to GiftCellType (reward kind of a SaleOffInfo entry).
        Items = GiftCellType.GCELL_ITEM,
        // Joined to ResourceType (a GiftResourceCell cost).
        Gold = ResourceType.RES_GOLD,
        // Joined to CostCashId (a ClientModel.GetPrice id).
        GuildSetupCost = CostCashId.CASH_CREATE_GUILD
    }
}
