/*
 * Reborn confirmation dialog. The left review shows the hero now; the right shows the level, exp
 * and power passed in, with RebornCount+1 stars. Cost and bonus come from the tables for the next
 * reborn step. Confirm only checks level and gold before calling onReborn, so the request itself
 * belongs to the caller.
 */
using UnityEngine;
using Utility;
using TMPro;

public class HeroRebornUI : UIController
{
    public HeroRebornReview leftReborn;
    public HeroRebornReview rightReborn;
    public TextMeshProUGUI bonusStr;
    public TextMeshProUGUI bonusInt;
    public TextMeshProUGUI bonusAgi;
    public TextMeshProUGUI bonusSoldier;
    public TextMeshProUGUI bonusSkill;
    public TextMeshProUGUI costGold;

    DialogAnim dialogAnim;
    System.Action _onReborn;
    HeroModel _hero;

    public void Show(HeroModel hero, int rebornLevel, int rebornExp, int rebornPower, System.Action onReborn, System.Action onClose)
    {
        _onReborn = onReborn;
        dialogAnim.PlayShow(onClose);
        _hero = hero;
        leftReborn.Show(hero.Id, hero.Level, hero.ExpSum, hero.RebornCount, hero.Power);
        rightReborn.Show(hero.Id, rebornLevel, rebornExp, hero.RebornCount + 1, rebornPower);

        // Gold cost is read from the next reborn step, RebornCount+1, and shown against the
        // player's gold.
        RebornInfo rebornInfo = RebornInfo.mapInfo[hero.RebornCount + 1];
        UIHelper.SetCost(rebornInfo.NeedGold, GameFlow.Instance.ClientModel.RealGold(), costGold);

        // The bonus is the last effect of RebornDetailInfo id kind*1000+count+1; for kind 3 with 1
        // reborn, that is 3002.
        int rebornId = hero.HeroInfo.Kind * 1000 + hero.RebornCount + 1;
        RebornDetailInfo rebornDetail = RebornDetailInfo.mapInfo[rebornId];
        int lastIdx = rebornDetail.EffectId.Length - 1;
        int effectId = rebornDetail.EffectId[lastIdx];
        int effectValue = rebornDetail.EffectValue[lastIdx];

        // Each label's parent is shown only for its own effect type, so at most one bonus line is
        // visible; any other type hides all five.
        bonusStr.transform.parent.gameObject.SetActive(effectId == (int)RebornDetailInfo.EffectType.STR);
        if (effectId == (int)RebornDetailInfo.EffectType.STR)
        {
            bonusStr.text = string.Format("+{0}", effectValue);
        }

        bonusInt.transform.parent.gameObject.SetActive(effectId == (int)RebornDetailInfo.EffectType.INT);
        if (effectId == (int)RebornDetailInfo.EffectType.INT)
        {
            bonusInt.text = string.Format("+{0}", effectValue);
        }

        bonusAgi.transform.parent.gameObject.SetActive(effectId == (int)RebornDetailInfo.EffectType.AGI);
        if (effectId == (int)RebornDetailInfo.EffectType.AGI)
        {
            bonusAgi.text = string.Format("+{0}", effectValue);
        }

        bonusSoldier.transform.parent.gameObject.SetActive(effectId == (int)RebornDetailInfo.EffectType.SOLDIER);
        if (effectId == (int)RebornDetailInfo.EffectType.SOLDIER)
        {
            bonusSoldier.text = string.Format("+{0}", effectValue);
        }

        bonusSkill.transform.parent.gameObject.SetActive(effectId == (int)RebornDetailInfo.EffectType.MAX_LEVEL_SKILL);
        if (effectId == (int)RebornDetailInfo.EffectType.MAX_LEVEL_SKILL)
        {
            bonusSkill.text = string.Format("+{0}", effectValue);
        }
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    public void ShowBonusDetail()
    {
        // Opens the full bonus list for this hero's kind; the close callback releases it.
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<HeroRebornBonusUI>("UI/HeroRebornBonusUI", (bonusUI) =>
        {
            bonusUI.Show(_hero.HeroInfo.Kind, () =>
            {
                GameUI.Instance.ReleaseUI(bonusUI, true);
            });
        });
    }

    public void Confirm()
    {
        // The level requirement is checked before gold, so a hero below NeedLevel gets that
        // message even when gold is short. Failing either check leaves the dialog open.
        RebornInfo rebornInfo = RebornInfo.mapInfo[_hero.RebornCount + 1];
        if (_hero.Level < rebornInfo.NeedLevel)
        {
            string msg = string.Format(TextData.getClientText(319)/*Need hero level {0} to reborn*/, rebornInfo.NeedLevel);
            GameUI.Instance.ShowMessage(TextData.getClientText(109), msg, null);
            return;
        }

        long gold = GameFlow.Instance.ClientModel.RealGold();
        if (!UIHelper.CheckRequireGold(rebornInfo.NeedGold, gold))
        {
            return;
        }
        _onReborn();
    }


    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
}
