/*
 * Breaks the research time reduction down by source (building level, staff hero, research, VIP,
 * other) and shows the total. Each value is read from DataHelper for the given castle and the
 * client.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ResearchInfoDetailUI : UIController
{
    public TMPro.TextMeshProUGUI buildingLevel;
    public TMPro.TextMeshProUGUI effectBuilding;
    public TMPro.TextMeshProUGUI buildingStaff;
    public TMPro.TextMeshProUGUI staffEffect;
    public TMPro.TextMeshProUGUI research;
    public TMPro.TextMeshProUGUI researchEffect;
    public TMPro.TextMeshProUGUI researchLevel;
    public TMPro.TextMeshProUGUI vipEffect;
    public TMPro.TextMeshProUGUI vipLevel;
    public TMPro.TextMeshProUGUI otherEffect;
    public TMPro.TextMeshProUGUI total;

    private DialogAnim dialogAnim;

    public void Show(CastleModel castleData, Action onClose)
    {
        this.dialogAnim.PlayShow(onClose);
        ClientModel clientData = GameFlow.Instance.ClientModel;
        BuildingModel buildingData = castleData.Buildings[(int)ConstructionPos.DaiHoc];
        // The label's current text is the format template and is overwritten here, so the
        // placeholder is gone after the first Show; the same holds for buildingStaff and vipLevel.
        this.buildingLevel.text = string.Format(this.buildingLevel.text, buildingData.Level);
        this.effectBuilding.text = string.Format("-{0}%", DataHelper.TimeResearchBonus(castleData));
        // A staff id of 0 or less means no hero, which is shown with the none text.
        HeroInfo buildingStaff = buildingData.Staff <= 0 ? null : HeroInfo.mapInfo[buildingData.Staff];
        this.buildingStaff.text = string.Format(this.buildingStaff.text, buildingStaff != null ? UIHelper.HeroName(buildingStaff) : UIHelper.FuncHeroNone());
        this.staffEffect.text = string.Format("-{0}%", DataHelper.ResearchTimeDaiHocSiBonus(castleData, clientData));
        this.researchEffect.text = string.Format("-{0}%", DataHelper.ResearchTimeReseachBonus(clientData));
        int researchDaiHoc = GameFlow.Instance.ClientModel.ResearchLevel((int)ResearchId.DaiHoc);
        // researchLevel is only written when that research has a level above 0; otherwise it keeps
        // its previous text.
        if (researchDaiHoc > 0)
        {
            ResearchPosInfo researchInfo = ResearchPosInfo.mapInfo[(int)ResearchId.DaiHoc];
            this.researchLevel.text = string.Format("{0} <color=#7195B0FF>(Lv.{1})</color>", researchInfo.Name, researchDaiHoc);
        }
        this.vipEffect.text = string.Format("-{0}%", DataHelper.ResearchTimeVIPBonus(clientData));
        int vipLevel = GameFlow.Instance.ClientModel.GameModel.VipInfo.Level;
        // VIP level 0 shows the none text instead of a level tag.
        this.vipLevel.text = string.Format(this.vipLevel.text, vipLevel != 0 ? string.Format("<color=#7195B0FF>(Lv.{0})</color>", vipLevel) : UIHelper.FuncHeroNone());
        this.otherEffect.text = string.Format("-{0}%", DataHelper.ResearchTimeOtherBonus(castleData, clientData));
        // The total comes from its own DataHelper call, not from summing the lines above.
        this.total.text = string.Format("-{0}%", DataHelper.ResearchTimeEffect(castleData, clientData));
    }

    void Awake()
    {
        this.dialogAnim = GetComponent<DialogAnim>();
    }

}
