/// <summary>
/// Event ids (EventId).
/// </summary>
public enum EVENT {
    // Joined to EventId.
    RESCUE_IN_TETFLOWER = EventId.EVENT_TET_FLOWER_2018
}
