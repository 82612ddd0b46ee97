/// <summary>
/// Hero skill ids (SkillOfHeroInfo keys) that DataHelper.IsSameSkill pairs as the two tiers of one skill.
/// </summary>
public enum SKILL_TYPE {
    // Joined to the _1/_2 tiers of SkillOfHeroId; the pairs follow the troop each name says.
    SKILLTYPE_ATT = SkillOfHeroId.Thuan_Binh_1,
    SKILLTYPE_STR = SkillOfHeroId.Thuan_Binh_2,
    SKILLTYPE_RIDER = SkillOfHeroId.Ki_Binh_1,
    SKILLTYPE_AGI = SkillOfHeroId.Ki_Binh_2,
    SKILLTYPE_ELEPHENT = SkillOfHeroId.Tuong_Binh_1,
    SKILLTYPE_SOLDIERS = SkillOfHeroId.Tuong_Binh_2,
    SKILLTYPE_ARCHER = SkillOfHeroId.Cung_Binh_1,
    SKILLTYPE_INT = SkillOfHeroId.Cung_Binh_2,
    SKILLTYPE_KNIGHT = SkillOfHeroId.Thuy_Binh_1,
    SKILLTYPE_SHIP = SkillOfHeroId.Thuy_Binh_2,
    SKILLTYPE_RES_SOLDIERS = SkillOfHeroId.Thong_Lanh_1,
    SKILLTYPE_RES_SOLDIERS_PLUS = SkillOfHeroId.Thong_Lanh_2
}
