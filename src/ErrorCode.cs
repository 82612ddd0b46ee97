/// <summary>
/// Response statuses the client handles itself.
/// </summary>
public enum ErrorCode {
    // Joined to ErrorMsg: the status the server sends a client that must update (Command.VersionOutdated).
    FORCE_UPDATE = ErrorMsg.REQUIRE_UPDATE_CLIENT
}
