/// <summary>
/// Reads a quest's id, done and needed amounts, delay type and delay seconds from positions 0 to 4
/// of an int sync array.
/// </summary>
public class QuestAction : SyncArrayPrimive<int>
{
    public const int _QUEST_ID = 0;
    public const int _DONE = 1;
    public const int _NEED = 2;
    public const int _DELAY_TYPE = 3;
    public const int _DELAY_SECOND = 4;

    public QuestAction() : base() { }
    public int QuestId { get { return this[_QUEST_ID]; } }
    public int Done { get { return this[_DONE]; } }
    public int Need { get { return this[_NEED]; } }
    public int DelayType { get { return this[_DELAY_TYPE]; } }
    public int DelaySeconds { get { return this[_DELAY_SECOND]; } }
}
