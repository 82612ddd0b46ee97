/*
 * Shows one hero's experience reward. It sets the level and bar for the experience held before the
 * battle, shows the gain and loyalty labels, then animates the bar filling by the gained
 * experience, rolling over levels as it goes. Show fills the fields that the BonusExp coroutine
 * reads: beforeLevel, heroExp, heroExpUp and _updateInfo. A coroutine cannot start on an inactive
 * object, so while the object is inactive the animation waits on needRunAnim until Start runs.
 */
using Utility;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleRewardHeroExp : MonoBehaviour
{
    public HeroDetailCell heroDetail;
    public TextMeshProUGUI heroLevel;
    public Image heroExpBar;
    public Image expBarBackground;
    public TextMeshProUGUI loyal;

    public TextMeshProUGUI expBonus;

    /// <summary>
    /// Kept so BonusExp can read GainExp while the bar fills.
    /// </summary>
    UpdateHeroCell _updateInfo;

    bool needRunAnim;

    int beforeLevel;
    int heroExp;
    int heroExpUp;

    public void Show(UpdateHeroCell updateInfo)
    {
        _updateInfo = updateInfo;
        heroDetail.ShowHero(updateInfo);

        beforeLevel = DataHelper.HeroLevelFromExp(updateInfo.BeforeExp);

        heroLevel.text = beforeLevel.ToString();

        expBonus.gameObject.SetActive(updateInfo.GainExp > 0);
        if (updateInfo.GainExp > 0)
            expBonus.text = string.Format("EXP: +{0}", Utility.StringHelper.FormatNumber(updateInfo.GainExp));

        if (loyal != null)
        {
            loyal.transform.parent.gameObject.SetActive(updateInfo.GainLoyal != 0);
            // Loyalty shows only when non-zero. Negative values get one colour and no added sign,
            // since the number carries its own minus. Positive values get another colour and a
            // "+".
            if (updateInfo.GainLoyal != 0)
                loyal.text = string.Format("<color=#{0}>{1}{2}</color>", (updateInfo.GainLoyal < 0) ? "FF0000FF" : "00FF1EFF",
                (updateInfo.GainLoyal < 0) ? string.Empty : "+", updateInfo.GainLoyal);
        }

        HeroExpInfo expInfo = HeroExpInfo.mapInfo[beforeLevel];
        // Experience already earned inside the current level, measured from that level's
        // threshold. Example: threshold 100, next threshold 250 and BeforeExp 160 give heroExp 60
        // and heroExpUp 150, so the bar starts at 0.4 of the background width.
        heroExp = updateInfo.BeforeExp - expInfo.Exp;

        // At the maximum level there is no next entry, so the span is set to heroExp itself and
        // the bar shows full.
        heroExpUp = (beforeLevel != GameConst.MAX_HERO_LEVEL) ? (HeroExpInfo.mapInfo[beforeLevel + 1].Exp - expInfo.Exp) : heroExp;

        // A zero span counts as a full bar instead of dividing by zero.
        float expValue = heroExpUp != 0 ? (heroExp / (float)heroExpUp) : 1;

        heroExpBar.rectTransform.SetSizeWithCurrentAnchors(
            RectTransform.Axis.Horizontal, expBarBackground.rectTransform.rect.size.x * expValue);

        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(BonusExp());
        }
        else
        {
            needRunAnim = true;
        }
    }

    IEnumerator BonusExp()
    {
        int expUp = heroExpUp;
        int expVal = heroExp;
        int level = beforeLevel + 1;

        // expInfo holds the threshold of the level being filled toward; subtracting consecutive
        // thresholds gives each later level's span.
        HeroExpInfo expInfo = beforeLevel != GameConst.MAX_HERO_LEVEL ? HeroExpInfo.mapInfo[level] : HeroExpInfo.mapInfo[beforeLevel];

        if (beforeLevel == GameConst.MAX_HERO_LEVEL)
            yield break;

        float time = 0.01f;
        int runExp = 0;
        // runExp counts how much of GainExp has been drawn. The loop also ends once no further
        // level exists, because expUp stays 0.
        while (runExp < _updateInfo.GainExp && expUp > 0)
        {
            // Each step is about one hundredth of the level span, so a level fills in roughly 100
            // ticks; with a span of 150, delta is 2.
            int delta = Mathf.CeilToInt(expUp / 100f);
            delta = Mathf.Min(_updateInfo.GainExp, delta);

            expVal += delta;
            runExp += delta;

            // Overshoot past the level end is taken back out of runExp, so that experience is
            // drawn again on later ticks toward the next level.
            if (expVal > expUp)
            {
                runExp -= (expVal - expUp);
                expVal = expUp;
            }

            float expValue = expVal / (float)expUp;

            heroExpBar.rectTransform.SetSizeWithCurrentAnchors(
                RectTransform.Axis.Horizontal, expBarBackground.rectTransform.rect.size.x * expValue);

            yield return new WaitForSeconds(time);

            // When the level fills, the label moves to the reached level and the bar restarts
            // empty on the next span, if mapInfo has one.
            if (expVal >= expUp)
            {
                expVal = 0;
                expUp = 0;

                heroLevel.text = (level).ToString();

                if (HeroExpInfo.mapInfo.ContainsKey(++level))
                {
                    HeroExpInfo nextInfo = HeroExpInfo.mapInfo[level];
                    expUp = nextInfo.Exp - expInfo.Exp;

                    expInfo = nextInfo;
                }

                if (expUp > 0)
                {
                    expValue = expVal / (float)expUp;
                    heroExpBar.rectTransform.SetSizeWithCurrentAnchors(
                        RectTransform.Axis.Horizontal, expBarBackground.rectTransform.rect.size.x * expValue);                    
                }
            }
        }
    }

    /// <summary>
    /// Start runs once, at first activation, so this only replays a Show that was made while the
    /// object was inactive.
    /// </summary>
    IEnumerator Start()
    {
        if (needRunAnim)
        {
            yield return StartCoroutine(BonusExp());
        }
    }
}
