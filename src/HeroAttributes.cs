
/// <summary>
/// Holds one hero's stats as an int array read through fixed slot constants. Named slots run from 1
/// to 18, and slot 0 is left unnamed. Each getter is a plain read of its slot.
/// </summary>
public class HeroAttributes : SyncArrayPrimive<int>
{
    public const int _STRENGTH = 1;
    public const int _AGILITY = 2;
    public const int _INTELLIGENCE = 3;
    public const int _SOLDIERS = 4;
    public const int _HEAL = 5;
    public const int _NE_TRANH = 6;
    public const int _CHINH_XAC = 7;
    public const int _DEF_CHIEN_PHAP = 8;
    public const int _DEF_MUU_LUOC = 9;
    public const int _CHIEN_PHAP = 10;
    public const int _MUU_LUOC = 11;
    public const int _GIAP_CHIEN = 12;
    public const int _SKILL_LEVEL = 13;
    public const int _BINH_LUC = 14;
    public const int _PER_EFFECT_WITH_HERO = 15;
    public const int _PER_EFFECT_WITHOUT_HERO = 16;

    

    public const int _PREV_PER_EFFECT_WITH_HERO = 17;
    public const int _PREV_PER_EFFECT_WITHOUT_HERO = 18;
    
    
    /// <summary>
    /// COUNT is 19, one past the highest slot, so an array sized by it covers slot 0 as well as
    /// slots 1 through 18.
    /// </summary>
    public const int COUNT = _PREV_PER_EFFECT_WITHOUT_HERO + 1;

    public int Strength { get { return this[_STRENGTH]; } }
    public int Agility { get { return this[_AGILITY]; } }
    public int Intelligen { get { return this[_INTELLIGENCE]; } }
    /// <summary>
    /// Soldiers reads the _BINH_LUC slot (14), while SolidersBase below reads the _SOLDIERS slot
    /// (4), so the two are separate values.
    /// </summary>
    public int Soldiers { get { return this[_BINH_LUC]; } }
    public int Heal { get { return this[_HEAL]; } }
    public int NeTranh { get { return this[_NE_TRANH]; } }
    public int ChinhXac { get { return this[_CHINH_XAC]; } }
    public int DefChienPhap { get { return this[_DEF_CHIEN_PHAP]; } }
    public int DefMuuLuoc { get { return this[_DEF_MUU_LUOC]; } }
    public int ChienPhap { get { return this[_CHIEN_PHAP]; } }
    public int MuuLuoc { get { return this[_MUU_LUOC]; } }
    public int GiapChien { get { return this[_GIAP_CHIEN]; } }
    public int SkillLevel { get { return this[_SKILL_LEVEL]; } }

    public int SolidersBase { get { return this[_SOLDIERS]; } }

    public int PerEffectWithHero { get { return this[_PER_EFFECT_WITH_HERO]; } }
    public int PerEffectWithoutHero { get { return this[_PER_EFFECT_WITHOUT_HERO]; } }
    /// <summary>
    /// These two getters read the slots named _PREV_, which are 17 and 18.
    /// </summary>
    public int NextPerEffectWithHero { get { return this[_PREV_PER_EFFECT_WITH_HERO]; } }
    public int NextPerEffectWithoutHero { get { return this[_PREV_PER_EFFECT_WITHOUT_HERO]; } }
}
