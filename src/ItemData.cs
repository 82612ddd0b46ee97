/// <summary>
/// Holds the recruit coin item ids.
/// </summary>
public class ItemData {
    /// <summary>
    /// Recruit coin item ids (ItemInfo keys).
    /// </summary>
    public enum EType {
        // Inferred: RecruitHeroTabRecruit pays normal recruits with item 9 and special ones with item 10.
        NormalGachapon = 9,
        ValueableGachapon = 10
    }
}
