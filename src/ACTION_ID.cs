/// <summary>
/// Request ids whose cash confirmation can be turned off (GameFlow.ActionNeedShowConfirmCash).
/// </summary>
public static class ACTION_ID {
    // Joined to Command: NET_LMDonate asks ActionNeedShowConfirmCash(228).
    public const int DONATION = Command.LM_DONATE;
}
