/// <summary>
/// Holds a single server trigger code, TRIGGER_CAN_LOGIN_TO_CHAT, with the value 1.
/// </summary>
public class ServerTriggerId
{
    public const int TRIGGER_CAN_LOGIN_TO_CHAT = 1;
}
