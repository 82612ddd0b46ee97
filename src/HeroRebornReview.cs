/*
 * Fills one side of the reborn comparison with a hero's icon, level, power, exp bar, stars and
 * per-stat gains for the given star count.
 */
using UnityEngine;
using UnityEngine.UI;
using Utility;
using TMPro;

public class HeroRebornReview : MonoBehaviour
{
    public RawImage heroIcon;
    public TextMeshProUGUI level;
    public Image expBar;
    public Image expBg;
    public GameObject objStar;
    public TextMeshProUGUI power;
    public TextMeshProUGUI incStr;
    public TextMeshProUGUI incInt;
    public TextMeshProUGUI incAgi;
    public TextMeshProUGUI incSoldier;


    public void Show(int heroId, int lvl, long exp, int stars, int pw)
    {
        heroIcon.texture = UIHelper.GetHeroIcon(heroId);
        level.text = lvl.ToString();
        power.text = StringHelper.FormatNumberDecimal(pw);
        // Ratio is progress within the current level. With level exp 1000, next level 1500 and exp
        // 1250, it gives 250/500 = 0.5, so the bar is half the background width. At max level the
        // bar is full.
        float ratio = 0;
        HeroExpInfo lvlExp = HeroExpInfo.mapInfo[lvl];
        if (lvl < GameConst.MAX_HERO_LEVEL)
        {
            HeroExpInfo nextLvlExp = HeroExpInfo.mapInfo[lvl + 1];
            int range = nextLvlExp.Exp - lvlExp.Exp;
            ratio = (float)(exp - lvlExp.Exp) / range;
        }
        else
        {
            ratio = 1;
        }
        expBar.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, expBg.rectTransform.rect.size.x * ratio);

        // objStar serves as the template: zero stars hides it, and each star past the first adds a
        // copy under the same parent.
        objStar.SetActive(stars > 0);
        if(stars > 1)
        {
            for(int i=1; i<stars; i++)
            {
                GameObject star = Instantiate(objStar) as GameObject;
                star.transform.SetParent(objStar.transform.parent, false);
            }
        }
        HeroInfo ht = HeroInfo.mapInfo[heroId];
        // Each gain comes from the hero's base development stat scaled by DataHelper.HeroDevStat
        // for the star count.
        incStr.text = string.Format("+{0}", DataHelper.HeroDevStat(ht.DevStr, stars));
        incInt.text = string.Format("+{0}", DataHelper.HeroDevStat(ht.DevIntel, stars));
        incAgi.text = string.Format("+{0}", DataHelper.HeroDevStat(ht.DevAgi, stars));
        incSoldier.text = string.Format("+{0}", DataHelper.HeroDevStat(ht.DevSoldiers, stars));
    }
}
