/*
 * Shows one combat report row: an attack or defence marker depending on whether the current user
 * was the attacker, the report text, and the creation time converted to local time with the time
 * above the date.
 */
using TMPro;
using Tacticsoft;
using UnityEngine;

public class FightingReportCell : TableViewCell
{
    public GameObject objDef;

    public GameObject objAtk;

    public TextMeshProUGUI textDetail;

    public TextMeshProUGUI timer;

    public int Index { get; private set; }

    public void Show(int row, CombatReport combatReport)
    {
        Index = row;
        var isAttacker = combatReport.AttackerId == GameFlow.Instance.ClientModel.IndexModel.UserId;
        objAtk.SetActive(isAttacker);
        objDef.SetActive(!isAttacker);
        UIHelper.SetCombatReport(textDetail, combatReport, isAttacker);
        timer.text = UIHelper.LocalTime(combatReport.CreateAt).ToString("HH:mm:ss\ndd/MM/yyyy");
    }
}
