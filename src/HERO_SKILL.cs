/// <summary>
/// Hero skill ids (SkillOfHeroInfo keys) that raise a building function's bonus.
/// </summary>
public enum HERO_SKILL {
    // Joined by the function each DataHelper bonus names (DienSo, BaoPho, ChuSu, KhuMatSu, DaiHocSi, PhuUy, DoUy, GiamBa, CheSu).
    GRANARY = SkillOfHeroId.Dien_So_1,
    FROND = SkillOfHeroId.Bao_Pho_1,
    COORDINATION = SkillOfHeroId.Chu_Su_1,
    ANALYZE = SkillOfHeroId.Khu_Mat_Su_1,
    PLAN = SkillOfHeroId.Dai_Hoc_Si_1,
    ADMINISTRATION = SkillOfHeroId.Phu_Uy_2,
    COMMAND = SkillOfHeroId.Do_Uy_2,
    SIMPLIFY = SkillOfHeroId.Giam_Ba_2,
    FORGE = SkillOfHeroId.Giam_che_su_2,
    FACELESS_MAN = SkillOfHeroId.Khu_mat_su_2
}
