/// <summary>
/// Client text ids (TextData.getClientText) of the event tabs.
/// </summary>
public static class TDConstKey {
    // Joined to ClientText by the texts the other event tabs show in the same state.
    public const int EventPurchased = ClientText.TEXT_PURCHASED;
    public const int EventPurchase = ClientText.TEXT_NOT_PURCHASED;
    public const int Received = ClientText.TEXT_REWARD_TAKEN;
    public const int EventDeactivated = ClientText.TEXT_EVENT_REWARD_EXPIRED;
    public const int EventReceiveLoginReward = ClientText.TEXT_DAILY_LOGIN_PROGRESS;
    public const int EventNotExpire = ClientText.TEXT_EVENT_REWARD_NOT_YET;
    // Nothing in the code fixes this one; the ended-event text.
    public const int NGUYEN_XUAN_END = ClientText.TEXT_EVENT_REWARD_EXPIRED;
}
