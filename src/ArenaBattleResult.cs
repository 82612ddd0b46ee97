/*
 * Fills the arena result panel for a session: the champion, the lucky warrior and the lucky voter,
 * plus the arena coin rewards for voting and for fighting.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArenaBattleResult : UIGroup
{
    public ArenaBattleWinner champion;
    public ArenaBattleWinner luckyWarrior, luckyVoter;
    public GiftResourceCell rewardVote, rewardWarrior;

    private int arenaVersion;
    private int arenaSessionId;

    public void Refresh(ArenaSessionModel arenaSession, Dictionary<string, WarriorModel> listWarriors, ArenaModel arenaData)
    {
        // Redraws only when the session's Version or Id differs from the last one drawn, so
        // repeated refreshes of the same session do nothing.
        if(arenaSession.Version != this.arenaVersion || arenaSession.Id != this.arenaSessionId)
        {
            this.arenaVersion = arenaSession.Version;
            this.arenaSessionId = arenaSession.Id;
            // An empty champion id, or one missing from listWarriors, passes null, which shows the
            // winner slot's empty state.
            this.champion.Show(!string.IsNullOrEmpty(arenaSession.Champion) && listWarriors.ContainsKey(arenaSession.Champion) ? listWarriors[arenaSession.Champion] : null, arenaSession.CoinOfChampion);
            this.luckyWarrior.Show(!string.IsNullOrEmpty(arenaSession.LuckyWarrior) && listWarriors.ContainsKey(arenaSession.LuckyWarrior) ? listWarriors[arenaSession.LuckyWarrior] : null, arenaSession.CoinOfLuckyWarrior);
            // The lucky voter comes from the session's own LuckyVoterInfo rather than from
            // listWarriors; only the id's emptiness is checked.
            this.luckyVoter.Show(!string.IsNullOrEmpty(arenaSession.LuckyVoter) ? arenaSession.LuckyVoterInfo : null, arenaSession.CointOfLuckyVoter);
            this.rewardVote.Show((int)GiftModel.ItemEnum.COINARENA, arenaData.CointFromVote);
            this.rewardWarrior.Show((int)GiftModel.ItemEnum.COINARENA, arenaData.CointFromFighting);
        }
    }
}
