/*
 * Shows a scout report on an enemy. It includes the scout level and result only for the player's
 * own scouts, and always shows the date, the opponent ids, the glory title, the kingdom and the
 * warlord's name and icon.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScoutEnemyReportUI : UIController
{
    public TextMeshProUGUI scoutLevel;
    public TextMeshProUGUI scoutDate;
    public TextMeshProUGUI opponentName;
    public TextMeshProUGUI gloryLevel;
    public TextMeshProUGUI kingdom;
    public TextMeshProUGUI leaderName;
    public RawImage leaderImage;
    public TextMeshProUGUI result;

    DialogAnim dialogAnim;

    public void Show(ScoutReport report, Action onClose)
    {
        dialogAnim.PlayShow(onClose);

        if (report.IsMyScout)
        {
            // The label's own text is the format pattern; for reports that are not the player's
            // own, this label and the result keep their current text.
            scoutLevel.text = string.Format(scoutLevel.text, report.Level);
            result.text = DataHelper.ScoutReport(report.ScoutResult);
        }

        // Converts CreateAt to local time and prints time first, then day/month/year.
        scoutDate.text = UIHelper.LocalTime(report.CreateAt).ToString("HH:mm:ss dd/MM/yyyy");
        opponentName.text = string.Format("{0} ({1})", report.EnemyInfo.RoleId, report.EnemyInfo.UserId);

        {
            // The glory value is turned into a title index, which is shown both as the title name
            // and as the number.
            int gloryIdx = DataHelper.GloryLevel(report.EnemyInfo.Glory);
            gloryLevel.text = string.Format("{0} ({1})", WarlordTitleInfo.mapInfo[gloryIdx].Name, gloryIdx);
            kingdom.text = KingdomInfo.mapInfo[report.EnemyInfo.KingdomId].Name;

            //warlord
            {
                HeroInfo warlord = HeroInfo.mapInfo[report.EnemyInfo.Warlord];
                leaderName.text = UIHelper.HeroName(warlord);
                leaderImage.texture = UIHelper.GetHeroIcon(warlord.id);
            }
        }
    }

    #region MonoBehaviour Lifecycle
    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
    #endregion
}
