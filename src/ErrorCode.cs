/// <summary>
/// Codes of the net-error dialog (GameUI.ShowNetError) that the client picks itself.
/// </summary>
public enum ErrorCode {
    // ShowNetError shows the caller's own message for code 4; the update prompt passes its text that way.
    FORCE_UPDATE = 4
}
