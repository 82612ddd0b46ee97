/// <summary>
/// Five distinct integer codes, numbered 0 through 4 in declaration order.
/// </summary>
public class Rare {
   public const int RARE_WHITE = 0;
   public const int RARE_PUPLE = 1;
   public const int RARE_LEADER = 2;
   public const int RARE_NPC = 3;
   public const int RARE_MATERIAL = 4;

};
