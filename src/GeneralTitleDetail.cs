/*
 * Fills one panel with a warlord title's name, glory requirement and stat bonuses, then adds one
 * row per general title by cloning one of two template cells. Rows are sorted by Soldiers, then
 * Strength, both descending, and each row shows its stats raised by the warlord title's Bonus.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using TMPro;

public class GeneralTitleDetail : MonoBehaviour
{
    public TextMeshProUGUI warlordName;
    public TextMeshProUGUI glory;
    public TextMeshProUGUI bonusStr;
    public TextMeshProUGUI bonusInt;
    public TextMeshProUGUI bonusSoldiers;
    public GeneralTitleInfoCell templateStr;
    public GeneralTitleInfoCell templateInt;

    public void ShowWarlordTitle(int titleId)
    {
        var warlordInfo = WarlordTitleInfo.mapInfo[titleId];
        warlordName.text = warlordInfo.Name;
        glory.text = Utility.StringHelper.FormatNumber(warlordInfo.NeedGlory);
        bonusStr.text = string.Format("+{0}", warlordInfo.Strength);
        bonusInt.text = string.Format("+{0}", warlordInfo.Intelligence);
        bonusSoldiers.text = string.Format("+{0}", warlordInfo.Soldiers);
        var listTitles = new List<GeneralTitleInfo>(GeneralTitleInfo.mapInfo.Values);
        // The general title with id 13 is dropped here, so it never gets a row.
        listTitles.RemoveAll(t => t.id == 13);
        // For example, (Soldiers 7, Str 0) comes first, then (5, 3), then (5, 0).
        listTitles.Sort((x, y) =>
            {
                if (x.Soldiers != y.Soldiers)
                {
                    return y.Soldiers.CompareTo(x.Soldiers);
                }
                return y.Strength.CompareTo(x.Strength);
            });
        for (var i = 0; i < listTitles.Count; ++i)
        {
            var titleInfo = listTitles[i];
            // A title with Strength of zero or less is drawn from the Intelligence template; the
            // same test below picks the parent, so each clone sits beside the template it came
            // from.
            var obj = Instantiate(titleInfo.Strength <= 0 ? templateInt : templateStr);
            obj.gameObject.SetActive(true);
            obj.transform.SetParent((titleInfo.Strength <= 0 ? templateInt : templateStr).transform.parent, true);
            // Reparenting keeps world position, so local position and scale are reset afterwards.
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.ShowTitleInfo(titleInfo, warlordInfo.Bonus);
        }
    }
}
