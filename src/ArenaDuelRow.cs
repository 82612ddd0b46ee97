/*
 * Draws one row of the arena bracket: both teams with their votes and buffs, the report button,
 * and the winner once the duel has one.
 */
using UnityEngine.UI;
using UnityEngine;
using Tacticsoft;
using TMPro;

public class ArenaDuelRow : TableViewCell
{
    public ArenaWarriorDuel warriorA, warriorB;
    public TextMeshProUGUI numWinA, numWinB;
    public RawImage winnerLeader;
    public TextMeshProUGUI winnerName;
    public GameObject btnReports;

    public int Index { get; private set; }

    public void Show(int row, ArenaDuel arenaDuel, WarriorModel teamA, WarriorModel teamB, bool isVoteTimeUp, int round, ArenaModel arenaData)
    {
        // Index records which data row this pooled table cell is showing.
        this.Index = row;
        this.warriorA.Show(teamA, arenaDuel.TeamAVote, arenaDuel.TeamABuffDMG, arenaDuel.TeamABuffHP, isVoteTimeUp, round, arenaData);
        this.warriorB.Show(teamB, arenaDuel.TeamBVote, arenaDuel.TeamBBuffDMG, arenaDuel.TeamBBuffHP, isVoteTimeUp, round, arenaData);
        // Reports are offered only when both teams exist.
        this.btnReports.SetActive(teamA != null && teamB != null);
        this.winnerLeader.transform.parent.gameObject.SetActive(!string.IsNullOrEmpty(arenaDuel.Winner));
        if(!string.IsNullOrEmpty(arenaDuel.Winner))
        {
            this.numWinA.text = arenaDuel.TeamAWin.ToString();
            this.numWinB.text = arenaDuel.TeamBWin.ToString();

            // A winner id that doesn't match TeamA selects team B.
            var warrior = arenaDuel.Winner == arenaDuel.TeamA ? teamA : teamB;
            this.winnerLeader.texture = UIHelper.GetHeroIcon(warrior.WarlordId);
            this.winnerName.text = string.Format("{0}\n({1})", warrior.UserName, warrior.UserId);
        }
    }
}
