/// <summary>
/// Resource ids of the guild war shop and skip costs.
/// </summary>
public enum GResourceType {
    // Joined to ResourceType.
    Food = ResourceType.RES_FOOD,
    Gold = ResourceType.RES_GOLD
}
