/*
 * Table view cell for one scout report: it fills the detail text through UIHelper and shows the
 * local creation time on two lines.
 */
using Tacticsoft;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScoutReportCell : TableViewCell
{
    public TextMeshProUGUI textDetail;
    public TextMeshProUGUI timer;

    public int Index
    {
        get;
        private set;
    }

    public void Show(int row, ScoutReport report)
    {
        // Stores the row so the cell can be matched back to its report.
        Index = row;

        UIHelper.SetScoutReport(textDetail, report);
        timer.text = UIHelper.LocalTime(report.CreateAt).ToString("HH:mm:ss\ndd/MM/yyyy");
    }
}
