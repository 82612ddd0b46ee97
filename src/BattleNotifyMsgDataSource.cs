/// <summary>
/// Pops one pending battle notice into an out string and returns an int.
/// </summary>
public interface BattleNotifyMsgDataSource
{
    int PopBattleNotifyMsg(out string msg);
}
