/// <summary>
/// Equipment quality (Equipment.Quality).
/// </summary>
public enum EquipmentQuality {
    // Joined to Quality: 5 is the top quality in the equipment screens.
    Mythic = Quality.VIOLET
}
