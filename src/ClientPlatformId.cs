/// <summary>
/// Platform ids sent in the login PLATFORM field.
/// </summary>
public enum ClientPlatformId {
    // Inferred: 0 is any other platform (CaldaRenSettings.ClientPlatform); the rest in the order it tests them.
    Android = 1,
    IOS = 2,
    Windows = 3,
    PC = 4,
    Web = 5
}
