/// <summary>
/// Six distinct integer codes, numbered 1 through 6, with none using 0.
/// </summary>
public class QuestLineId {
   public const int QL_MAIN = 1;
   public const int QL_DAILY = 2;
   public const int QL_GOAL = 3;
   public const int QL_DELAY = 4;
   public const int QL_GUILD = 5;
   public const int QL_TUTOR = 6;

};
