/*
 * Fills one arena duel slot: a placeholder when there is no warrior, otherwise the warrior's icon,
 * name and id, vote count, bonuses and power. The vote button's state depends on the viewer's
 * recorded vote and on whether voting time is over.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ArenaWarriorDuel : MonoBehaviour
{
    public GameObject objContent;
    public GameObject objNone;
    public RawImage warriorLeader;
    public TextMeshProUGUI warriorName;
    public TextMeshProUGUI numVote;
    public TextMeshProUGUI hpBonus;
    public TextMeshProUGUI dmgBonus;
    public TextMeshProUGUI power;
    public GrayscaleButton btnVote;
    public Image imageVote;

    public GameObject objVoteInThisRound;

    public void Show(WarriorModel warrior, int vote, int bonusDMG, int bonusHP, bool isVoteTimeUp, int roundId, ArenaModel arenaData)
    {
        objContent.SetActive(warrior != null);
        objNone.SetActive(warrior == null);

        if(warrior != null)
        {
            warriorLeader.texture = UIHelper.GetHeroIcon(warrior.WarlordId);
            warriorName.text = string.Format("{0}\n({1})", warrior.UserName, warrior.UserId);
            numVote.text = Utility.StringHelper.FormatNumberDecimal(vote);
            // A bonus of zero or less shows plain "+0%"; a bonus of 15 shows "+15%" in green rich
            // text.
            hpBonus.text = bonusHP <= 0 ? "+0%" : string.Format("<color=#00ff00>+{0}%</color>", bonusHP);
            dmgBonus.text = bonusDMG <= 0 ? "+0%" : string.Format("<color=#00ff00>+{0}%</color>", bonusDMG);
            power.text = Utility.StringHelper.FormatNumberDecimal(warrior.Power);
            bool showVote = false;
            int votedRound = arenaData.FindVotedRound(warrior.UserId);
            // A vote recorded for this warrior in this round or a later one keeps the button
            // enabled and green. The this-round marker shows only when the recorded round equals
            // roundId; for example, voted round 3 with roundId 2 is green without the marker.
            if(votedRound > 0 && roundId <= votedRound)
            {
                btnVote.SetEnableButton(true);
                imageVote.color = Color.green;
                showVote = votedRound == roundId;
            }
            else if(isVoteTimeUp)
            {
                btnVote.SetEnableButton(false);
                imageVote.color = Color.white;
            }
            else
            {
                btnVote.SetEnableButton(true);
                imageVote.color = Color.white;
            }
            objVoteInThisRound.SetActive(showVote);
        }
    }
}
