/// <summary>
/// Names the script value slots as int codes 0 to 53, with no gaps. Many ids have an ENEMY_ twin
/// one number higher. Some names recur with different numbers, so the exact constant matters.
/// </summary>
public class ScriptValueId
{
	
	/// <summary>
	/// TYPE is the only code at 0; every other id starts from 1.
	/// </summary>
	public const int TYPE = 0;

    public const int CHIEN_PHAP_ID = 1;

    public const int OWNER_HERO_ID = 2;

    public const int ENEMY_HERO_ID = 3;

    public const int ENEMY_SOLDIER_TYPE = 4;

    public const int ENEMY_DIED = 5;

    public const int HEAL = 6;

    public const int ENEMY_HEAL = 7;

    public const int DEF_CHIEN_PHAP = 8;

    public const int ENEMY_DEF_CHIEN_PHAP = 9;

    public const int DEF_MUU_LUOC = 10;

    public const int ENEMY_DEF_MUU_LUOC = 11;

    public const int NETRANH = 12;

    public const int STRENGTH = 13;

    /// <summary>
    /// Example of the twin pattern: STRENGTH is 13 and ENEMY_STRENGTH is 14. The same holds for
    /// HEAL, DEF_CHIEN_PHAP, DEF_MUU_LUOC, INTELLIGENCE, AGILITY, GIAP_CHIEN, CHINH_XAC,
    /// CHIEN_PHAP, MUU_LUOC and DIED_IN_GIAP_CHIEN.
    /// </summary>
    public const int ENEMY_STRENGTH = 14;

    public const int INTELLIGENCE = 15;

    public const int ENEMY_INTELLIGENCE = 16;

    public const int AGILITY = 17;

    public const int ENEMY_AGILITY = 18;

    public const int GIAP_CHIEN = 19;

    public const int ENEMY_GIAP_CHIEN = 20;

    public const int ACCEPT_GIAO_DAU = 21;

    public const int GIAO_DAU_WIN = 22;

    public const int ALLY_CHIEN_PHAP_RATE = 23;

    public const int ENEMY_CHIEN_PHAP_RATE = 24;

    public const int ENEMY_DMG_CHIEN_PHAP = 25;

    public const int ENEMY_DMG_MUU_LUOC = 26;

    public const int ENEMY_SURRENDER = 27;

    public const int CHINH_XAC = 28;

    public const int ENEMY_CHINH_XAC = 29;

	/// <summary>
	/// CHIEN_PHAP (30) differs from CHIEN_PHAP_ID (1) and DEF_CHIEN_PHAP (8).
	/// </summary>
	public const int CHIEN_PHAP = 30;

	public const int ENEMY_CHIEN_PHAP = 31;

    public const int MUU_LUOC = 32;

    public const int ENEMY_MUU_LUOC = 33;

    public const int ALIVE_SOLDIDERS = 34;

    public const int ENEMY_ALIVE_SOLDIERS = 35;

    public const int IS_ATTACK_FORCE = 36;

	public const int SOLDIER_TYPE = 37;

	public const int DIED_IN_GIAP_CHIEN = 38;

	public const int ENEMY_DIED_IN_GIAP_CHIEN = 39;
	
	/// <summary>
	/// DIED_1 to DIED_6 are 40 to 45 and ENEMY_DIED_1 to ENEMY_DIED_6 are 46 to 51, so ENEMY_DIED_n
	/// equals DIED_n + 6; for example, DIED_3 + 6 = 48 = ENEMY_DIED_3.
	/// </summary>
	public const int DIED_1 = 40;
	
	public const int DIED_2 = 41;
	
	public const int DIED_3 = 42;
	
	public const int DIED_4 = 43;
	
	public const int DIED_5 = 44;
	
	public const int DIED_6 = 45;
	
	public const int ENEMY_DIED_1 = 46;
	
	public const int ENEMY_DIED_2 = 47;
	
	public const int ENEMY_DIED_3 = 48;
	
	public const int ENEMY_DIED_4 = 49;
	
	public const int ENEMY_DIED_5 = 50;
	
	public const int ENEMY_DIED_6 = 51;

    public const int MUA_CHUOC_MYSOLDIER_DIE = 52;

    /// <summary>
    /// GIAP_CHIEN_2 (53) is a separate code from GIAP_CHIEN (19).
    /// </summary>
    public const int GIAP_CHIEN_2 = 53;


}
