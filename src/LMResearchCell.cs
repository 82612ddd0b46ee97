/*
 * Table cell for one guild research line that shows its level, experience progress, current and
 * next effect, and an upgrade button. It adapts a FastUseExpItemsUI to the research delegate: each
 * FastUseExpItemsDelegate call is forwarded with the cell's Index, whatever item id it gets. Guild
 * points serve as the items, worth one experience each. SetResearchDelegate must run before Show,
 * since Show and every property read through the delegate.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utility;

public class LMResearchCell : Tacticsoft.TableViewCell, FastUseExpItemsDelegate {
    public TextMeshProUGUI researchName;
    public Slider researchExpBar;
    public TextMeshProUGUI researchExp;
    public TextMeshProUGUI researchLevel;
    public TextMeshProUGUI researchEffect;
    public TextMeshProUGUI researchNextEffect;
    public GrayscaleButton btnAction;
    public FastUseExpItemsUI fastUseItemUI;

    /// <summary>
    /// Row of this research in the delegate's data; every forwarded call passes it.
    /// </summary>
    public int Index { get; private set; }

    LMResearchItemDelegate researchItemDelegate;
    int researchType;

    public void SetResearchDelegate(LMResearchItemDelegate researchDelegate) {
        researchItemDelegate = researchDelegate;
    }

    public void Show(int index, int type, int level) {
        Index = index;
        researchType = type;
        fastUseItemUI.SetDelegate(this);

        int imageId = DataHelper.FindLMRId(type, level);
        var info = LMResearchInfo.mapInfo[imageId];
        researchName.text = TextData.getClientText(info.Name);

        // Progress runs from the current level's threshold to the next. For example, thresholds
        // 100 and 250 with ExpSum 160 show 60/150 and a bar at 0.4.
        int myExp = researchItemDelegate.ExpOfLevel(level, index);
        // At or above max level the next threshold is 0, so expUp is not positive and the bar
        // shows full.
        int myNextExp = level >= researchItemDelegate.LevelMax(index) ?
                    0 : researchItemDelegate.ExpOfLevel(level + 1, index);

        long expSum = researchItemDelegate.ExpSum(index);

        long expOfLevel = expSum - myExp;
        int expUp = myNextExp - myExp;
        RefreshShowLevelExp(level, expOfLevel, expUp);
    }

    public int Level {
        get { return researchItemDelegate.Level(Index); }
    }

    public int LevelMax {
        get { return researchItemDelegate.LevelMax(Index); }
    }

    public long ExpSum {
        get { return researchItemDelegate.ExpSum(Index); }
    }

    public int ExpOfLevel(int level) {
        return researchItemDelegate.ExpOfLevel(level, Index);
    }

    public int GetItemCount(int itemId) {
        // Ignores the item id and returns the guild's point balance as the usable item count.
        return researchItemDelegate.GetPoints();
    }

    public int ExpPerItem(int itemId) {
        return 1;
    }

    public int StartUseItem(GameObject objItem) {
        return researchItemDelegate.StartUseItem(Index);
    }

    public void EndUseItem(int itemId, int itemCount) {
        researchItemDelegate.EndUseItem(itemCount, Index);
    }

    public void RefreshUsed(int itemId, int itemCount) {
        researchItemDelegate.RefreshUsed(itemCount);
    }

    public void RefreshShowLevelExp(int lv, long expVal, int expUp) {
        researchLevel.text = lv.ToString();
        researchExp.gameObject.SetActive(lv < LevelMax);
        // No upgrade step left: the bar fills and the exp text keeps its old value, but it is
        // already hidden at max level.
        if (expUp <= 0) {
            researchExpBar.value = 1;
        }
        else {
            researchExpBar.value = expVal / (float)expUp;
            researchExp.text = string.Format("{0}/{1}",
                StringHelper.FormatNumberDecimal(expVal), StringHelper.FormatNumberDecimal(expUp)
            );
        }

        researchEffect.text = UIHelper.GuildResearchEffect(researchType, lv);

        var maxLevel = researchItemDelegate.LevelMax(Index);
        researchNextEffect.gameObject.SetActive(lv < maxLevel);
        if (lv < maxLevel) {
            researchNextEffect.text = string.Format("{0} {1}",
                TextData.getClientText(467),
                UIHelper.GuildNextResearchEffect(researchType, lv + 1)
            );
        }

        // The button is disabled only when the level equals the maximum exactly.
        bool isMaxLevel = lv == researchItemDelegate.LevelMax(Index);
        btnAction.SetEnableButton(!isMaxLevel);
    }
}
