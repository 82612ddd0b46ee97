/*
 * Replays a finished battle from a FightingScript. Setup builds the map and both player panels,
 * and fills two parallel per-turn lists: the log line and whether the left side acts. The Start
 * coroutine then loads hero portraits and walks through the rounds and turns, moving a camp
 * marker, playing hero effects and applying damage through ShowEffect and ShowDamage. The attacker
 * is always drawn on the left and the defender on the right; only the colour and sprite pairs
 * follow which side the local player is on. Setup must run before Start reads _fightingScript and
 * the lists, and Awake fetches dialogAnim before Setup uses it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class BattleUI : UIController {
    public Color colorEnemy;
    public Color colorPlayer;
    public Sprite sprEnemy;
    public Sprite sprPlayer;
    public TMPro.TextMeshProUGUI mapName;
    public Transform rootMap;
    public TMPro.TextMeshProUGUI battleLog;
    public BattlePlayer leftPlayer;
    public BattlePlayer rightPlayer;
    public GameObject campEffect;

    FightingScript _fightingScript;
    bool _isDefender;
    BattleMap _battleMap;
    bool _canRevenge;
    Action<UIController[]> _onExit;
    Action<UIController[]> _onRevenge;
    DialogAnim dialogAnim;
    /// <summary>
    /// Start checks this flag only before each round begins, so Pause and ShowResult take effect at
    /// the next round boundary, not in the middle of a round.
    /// </summary>
    bool runningScript;
    /// <summary>
    /// Random battle lines chosen by GetCombatText, split from one comma-separated client text.
    /// </summary>
    string[] combatTexts;
    /// <summary>
    /// listScripts and attackerTurns are flattened over all rounds in order and share one index
    /// (textIdx in Start), while turn indexes restart at zero each round.
    /// </summary>
    List<string> listScripts = new List<string>();
    List<bool> attackerTurns = new List<bool>();
    /// <summary>
    /// One portrait per hero id, filled in Start and released in OnDestroy.
    /// </summary>
    Dictionary<int, Texture> heroTextures = new Dictionary<int, Texture>();

    /// <summary>
    /// canRevenge becomes the report's revenge flag; releaseCallback gets the screens to
    /// release when the battle is left.
    /// </summary>
    public void Setup(bool isDefender, FightingScript fightingScript, bool canRevenge, Action<UIController[]> releaseCallback, Action<UIController[]> onRevenge = null)
    {
        combatTexts = TextData.getClientText(433).Split(',');
        _fightingScript = fightingScript;
        _isDefender = isDefender;
        _canRevenge = canRevenge;
        _onExit = releaseCallback;
        // Opens the dialog at once; when it later closes with no controllers to pass,
        // releaseCallback receives null.
        dialogAnim.ShowInstantlyAndHideNoAnim(() => releaseCallback(null));
        _onRevenge = onRevenge;

        MapInfo map = MapInfo.mapInfo[_fightingScript.MapId];
        mapName.text = map.Name;

        GameObject mapObject = Instantiate(Resources.Load<GameObject>("Battles/" + _fightingScript.MapId));
        mapObject.transform.SetParent(rootMap, false);
        mapObject.transform.localPosition = Vector3.zero;
        _battleMap = mapObject.GetComponent<BattleMap>();
        _battleMap.Show(fightingScript.NumDefenderBases, _fightingScript.IsAttacker);

        // When the local attacker lost, the right panel gets the last round's defending base id;
        // in every other case both panels get -1.
        int lostDefId = -1;
        if (fightingScript.IsAttacker && !fightingScript.IsWin)
        {
            int roundCount = fightingScript.Rounds.Count;
            if (roundCount > 0)
                lostDefId = fightingScript.Rounds[roundCount - 1].DefId;
        }

        // Attacker data always goes to the left panel; only the colour and sprite pairs swap so
        // that the local player gets colorPlayer and sprPlayer.
        if (_fightingScript.IsAttacker)
        {
            leftPlayer.Setup(_fightingScript.AttakerInfo, _fightingScript.AtkHeroes, _fightingScript.AtkForces, -1, colorPlayer, sprPlayer);
            rightPlayer.Setup(_fightingScript.DefenderInfo, _fightingScript.DefHeroes, _fightingScript.DefForces, lostDefId, colorEnemy, sprEnemy);
        }
        else
        {
            leftPlayer.Setup(_fightingScript.AttakerInfo, _fightingScript.AtkHeroes, _fightingScript.AtkForces, -1, colorEnemy, sprEnemy);
            rightPlayer.Setup(_fightingScript.DefenderInfo, _fightingScript.DefHeroes, _fightingScript.DefForces, -1, colorPlayer, sprPlayer);
        }

        // Each turn of each round adds one log line and one side flag; for example, rounds of 3
        // and 2 turns give 5 entries, and entry 3 is round 1, turn 0.
        for (int round = 0, roundCount = _fightingScript.Rounds.Count; round < roundCount; round++)
        {
            RoundScript roundScript = _fightingScript.Rounds[round];
            for (int turn = 0, turnCount = roundScript.Turns.Dictionary.Count; turn < turnCount; turn++)
            {
                listScripts.Add(DataHelper.CombatTurnText(_fightingScript, round, turn));
                CombatTurnPack turnPack = fightingScript.Rounds[round].Turns[turn];
                // A positive value at index 36 of the turn pack makes Start treat the turn as
                // played by the left (attacker) panel.
                attackerTurns.Add(turnPack[36] > 0);
            }
        }

        battleLog.text = string.Empty;
    }

    public void Exit()
    {
        dialogAnim.Close();
    }

    public void Pause()
    {
        // Toggles playback; a pause is only noticed when Start reaches the beginning of the next
        // round.
        runningScript = !runningScript;
    }

    public void ShowResult()
    {
        // Stops playback at the next round boundary, then opens the reward dialog. Continuing from
        // it opens the report, whose exit hands both dialogs to _onExit; closing the reward dialog
        // hands over only itself.
        runningScript = false;
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BattleRewardUI>("UI/BattleRewardUI", (resultUI) =>
        {
            resultUI.Show(_fightingScript, () =>
            {
                GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BattleReportUI>("UI/BattleReportUI", (reportUI) =>
                {
                    // The revenge callback fires only when _canRevenge is true; otherwise pressing
                    // it does nothing.
                    reportUI.Show(_isDefender, _fightingScript, _canRevenge,
                        () => _onExit(new UIController[] { reportUI, resultUI }),
                        () =>
                        {
                            if (_canRevenge)
                                _onRevenge(new UIController[] { reportUI, resultUI });
                        });
                });
            },
            () => _onExit(new UIController[] { resultUI }));
        });
    }

    private IEnumerator Start()
    {
        // With no rounds there is nothing to replay, so every defender base is coloured at once by
        // whether the local player ended up holding the camps.
        if (_fightingScript.Rounds.Count == 0)
        {
            bool isWin = (_fightingScript.IsWin && _fightingScript.IsAttacker) || (!_fightingScript.IsWin && !_fightingScript.IsAttacker);
            for (int camp = 0; camp < _fightingScript.NumDefenderBases; camp++)
                _battleMap.listCamps[camp].Show(isWin);
            yield break;
        }

        // Portraits load one at a time, each awaited before the next; the ContainsKey check skips
        // ids already loaded, including a hero that appears on both sides.
        for (int i = 0; i < _fightingScript.AtkHeroes.Count; i++)
        {
            int heroId = _fightingScript.AtkHeroes[i].Id;
            if (heroTextures.ContainsKey(heroId))
                continue;

            AssetBundles.AssetBundleLoadAssetOperation request = UIHelper.GetHeroImage(heroId);
            yield return request;
            heroTextures.Add(heroId, request.GetAsset<Texture>());
        }

        for (int i = 0; i < _fightingScript.DefHeroes.Count; i++)
        {
            int heroId = _fightingScript.DefHeroes[i].Id;
            if (heroTextures.ContainsKey(heroId))
                continue;

            AssetBundles.AssetBundleLoadAssetOperation request = UIHelper.GetHeroImage(heroId);
            yield return request;
            heroTextures.Add(heroId, request.GetAsset<Texture>());
        }

        // Playback is enabled only after the portraits are loaded, because every effect call looks
        // up heroTextures by the active hero's id.
        yield return new WaitForSeconds(1.5f);
        runningScript = true;

        // roundIdx and turnIdx locate the current turn pack, textIdx indexes the flattened lists,
        // and atkId and defId are the base ids fighting in the current round.
        int roundIdx = 0;
        int turnIdx = 0;
        int textIdx = 0;
        int atkId = -1;
        int defId = -1;
        // Base ids whose tactic each side has already played; a side that has used its tactic can
        // answer with a random combat line instead.
        HashSet<int> usedTacticsLeft = new HashSet<int>();
        HashSet<int> usedTacticsRight = new HashSet<int>();

        while (roundIdx < _fightingScript.Rounds.Count)
        {
            int nextDefId = _fightingScript.Rounds[roundIdx].DefId;
            // Bases skipped between the previous and the next defending base are coloured for the
            // attacker flag; for example, defId 0 and nextDefId 3 recolour bases 1 and 2. On the
            // first round defId is -1, so every base below nextDefId is recoloured.
            for (int camp = defId + 1; camp < nextDefId; camp++)
                _battleMap.listCamps[camp].Show(_fightingScript.IsAttacker);

            // The side roles for the whole round come from the flag of the round's first turn.
            BattlePlayer playerAtk = attackerTurns[textIdx] ? leftPlayer : rightPlayer;
            BattlePlayer playerDef = attackerTurns[textIdx] ? rightPlayer : leftPlayer;
            defId = nextDefId;
            atkId = _fightingScript.Rounds[roundIdx].AtkId;

            campEffect.SetActive(true);
            campEffect.transform.SetParent(_battleMap.listCamps[defId].transform, false);
            campEffect.transform.localPosition = Vector3.zero;

            // atkTurn and defTurn record whether the left and the right side have had their
            // opening action this round; combatTextIdx remembers the opener's line so that the
            // reply picks a different one.
            bool atkTurn = false;
            bool defTurn = false;
            int combatTextIdx = -1;

            while (!runningScript)
                yield return null;

            // Each pass plays one step. Only steps that call PlayTurnWithEffect or show a log line
            // advance textIdx and turnIdx; PlayCombatText steps just set a flag, so the same turn
            // is played on the next pass.
            while (true)
            {
                // Equal ids: each side opens with its tactic effect, or the right answers with a
                // combat line when its tactic was already used here. Once both sides have opened,
                // the remaining turns only show log text and damage, with a 2.5-second wait each.
                if (atkId == defId)
                {
                    if (defTurn && atkTurn)
                    {
                        battleLog.text = listScripts[textIdx];
                        ShowDamage(roundIdx, turnIdx);
                        yield return new WaitForSeconds(2.5f);
                        textIdx++;
                        turnIdx++;
                    }
                    else if (!defTurn && usedTacticsRight.Contains(defId) && attackerTurns[textIdx])
                    {
                        yield return StartCoroutine(PlayCombatText(rightPlayer, combatTexts[GetCombatText(-1)]));
                        defTurn = true;
                    }
                    else if (attackerTurns[textIdx])
                    {
                        usedTacticsLeft.Add(atkId);
                        yield return StartCoroutine(PlayTurnWithEffect(leftPlayer, GetHeroTacticsText(atkId, true), roundIdx, turnIdx, textIdx));
                        textIdx++;
                        turnIdx++;
                        atkTurn = true;
                    }
                    else
                    {
                        usedTacticsRight.Add(defId);
                        yield return StartCoroutine(PlayTurnWithEffect(rightPlayer, GetHeroTacticsText(defId, false), roundIdx, turnIdx, textIdx));
                        textIdx++;
                        turnIdx++;
                        defTurn = true;
                    }
                }
                else if (atkId < defId)
                {
                    if (!atkTurn && usedTacticsLeft.Contains(atkId) && !attackerTurns[textIdx])
                    {
                        yield return StartCoroutine(PlayCombatText(leftPlayer, combatTexts[GetCombatText(-1)]));
                        atkTurn = true;
                    }
                    else if (attackerTurns[textIdx])
                    {
                        usedTacticsLeft.Add(atkId);
                        yield return StartCoroutine(PlayTurnWithEffect(leftPlayer, GetHeroTacticsText(atkId, true), roundIdx, turnIdx, textIdx));
                        textIdx++;
                        turnIdx++;
                        atkTurn = true;
                    }
                    else if (!defTurn)
                    {
                        usedTacticsRight.Add(defId);
                        yield return StartCoroutine(PlayTurnWithEffect(rightPlayer, GetHeroTacticsText(defId, false), roundIdx, turnIdx, textIdx));
                        textIdx++;
                        turnIdx++;
                        defTurn = true;
                    }
                    else
                    {
                        battleLog.text = listScripts[textIdx];
                        ShowDamage(roundIdx, turnIdx);
                        yield return new WaitForSeconds(2.5f);
                        textIdx++;
                        turnIdx++;
                    }
                }
                else
                {
                    // Left id higher: the right side opens with its tactic once per base. In later
                    // rounds against the same base, the acting side instead speaks a random line,
                    // and every following turn of the round is played by playerDef with a
                    // different line carrying the log and damage.
                    if (!atkTurn && !usedTacticsRight.Contains(defId))
                    {
                        usedTacticsRight.Add(defId);
                        yield return StartCoroutine(PlayTurnWithEffect(rightPlayer, GetHeroTacticsText(defId, false), roundIdx, turnIdx, textIdx));
                        textIdx++;
                        turnIdx++;
                        combatTextIdx = -1;
                        atkTurn = true;
                    }
                    else if (!atkTurn)
                    {
                        combatTextIdx = GetCombatText(-1);
                        // The same sequence as PlayTurnWithEffect but without the log or damage,
                        // because no turn is consumed.
                        playerAtk.PlayHeroEffect(heroTextures[playerAtk.GetActiveHero().Id], combatTexts[combatTextIdx]);
                        while (!playerAtk.IsEffectTextShown)
                            yield return null;
                        while (!playerAtk.IsEffectEnd)
                            yield return null;
                        playerAtk.HideHeroEffect();
                        atkTurn = true;
                    }
                    else
                    {
                        yield return StartCoroutine(PlayTurnWithEffect(playerDef, combatTexts[GetCombatText(combatTextIdx)], roundIdx, turnIdx, textIdx));
                        textIdx++;
                        turnIdx++;
                        defTurn = true;
                    }
                }

                // Every flattened turn has been shown, so the current base and all bases after it
                // are coloured by the final outcome and the coroutine ends.
                if (textIdx >= listScripts.Count)
                {
                    // True when the local player holds the camps at the end, whichever side it is on.
                    bool localOwnsCamps = (_fightingScript.IsWin && _fightingScript.IsAttacker) || (!_fightingScript.IsWin && !_fightingScript.IsAttacker);
                    _battleMap.listCamps[defId].Show(localOwnsCamps);
                    campEffect.SetActive(false);
                    for (int camp = defId; camp < _fightingScript.NumDefenderBases; camp++)
                        _battleMap.listCamps[camp].Show(localOwnsCamps);
                    yield break;
                }

                // Round finished: advance to the next round and bring in new heroes for whichever
                // side's base id changed, before the outer loop sets up that round.
                if (turnIdx >= _fightingScript.Rounds[roundIdx].Turns.Dictionary.Count)
                {
                    bool isAtkWin = false;
                    roundIdx++;
                    RoundScript nextRound = _fightingScript.Rounds[roundIdx];

                    BattlePlayer playerFirst = null;
                    BattlePlayer playerLast = null;
                    // A changed attacker id brings a new left hero. If only the attacker changed,
                    // the else branch below clears playerFirst and the left hero is the single
                    // awaited entry. If both changed, the left entry runs concurrently while the
                    // right one is awaited.
                    if (atkId != nextRound.AtkId)
                    {
                        playerFirst = leftPlayer;
                        playerLast = leftPlayer;
                    }

                    if (defId != nextRound.DefId)
                    {
                        playerLast = rightPlayer;
                        isAtkWin = true;
                    }
                    else
                    {
                        playerFirst = null;
                    }

                    // A changed defender id means the base fell: it is coloured for the attacker
                    // flag and the marker is hidden until the next round places it again.
                    if (isAtkWin)
                    {
                        _battleMap.listCamps[defId].Show(_fightingScript.IsAttacker);
                        campEffect.SetActive(false);
                    }

                    if (playerFirst != null)
                        StartCoroutine(playerFirst.NextHeroEnterBattle(nextRound.AtkId));

                    // The awaited entry uses the new defender id when the base fell, otherwise the
                    // new attacker id.
                    int lastId = isAtkWin ? nextRound.DefId : nextRound.AtkId;
                    yield return StartCoroutine(playerLast.NextHeroEnterBattle(lastId));

                    // Also waits for the concurrent left entry, if there is one, before the short
                    // pause.
                    while (playerFirst != null && playerFirst.WaitingNextHeroEnterBattle)
                        yield return null;

                    yield return new WaitForSeconds(0.5f);
                    turnIdx = 0;
                    combatTextIdx = -1;
                    // Returns to the outer loop, which reads the new round's ids.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Plays one consumed turn. The log line, tactic effect and damage appear only once the hero
    /// text is visible, so the numbers show up together with the text. It then waits for the effect
    /// to end, hides it and pauses 1.3 seconds. The active hero's portrait must already be in
    /// heroTextures.
    /// </summary>
    IEnumerator PlayTurnWithEffect(BattlePlayer player, string heroText, int roundIdx, int turnIdx, int textIdx)
    {
        player.PlayHeroEffect(heroTextures[player.GetActiveHero().Id], heroText);
        while (!player.IsEffectTextShown)
            yield return null;

        battleLog.text = listScripts[textIdx];
        ShowEffect(roundIdx, turnIdx);
        ShowDamage(roundIdx, turnIdx);

        while (!player.IsEffectEnd)
            yield return null;

        player.HideHeroEffect();
        yield return new WaitForSeconds(1.3f);
    }

    /// <summary>
    /// A speech-only step with no log line or damage; it waits only for the effect to end, not for
    /// the text.
    /// </summary>
    IEnumerator PlayCombatText(BattlePlayer player, string text)
    {
        player.PlayHeroEffect(heroTextures[player.GetActiveHero().Id], text);
        while (!player.IsEffectEnd)
            yield return null;

        player.HideHeroEffect();
    }

    private void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }

    private void OnDestroy()
    {
        // Unloads each portrait id that Start loaded, matching its GetHeroImage calls.
        foreach (int heroId in heroTextures.Keys)
            UIHelper.UnloadHeroImage(heroId);
    }

    /// <summary>
    /// Returns the text of the tactic used by the troop at the given base id, taken from the
    /// attacker or the defender forces.
    /// </summary>
    string GetHeroTacticsText(int baseId, bool isAtk)
    {
        ArmyForceParams forces = isAtk ? _fightingScript.AtkForces : _fightingScript.DefForces;
        PackTroopParams troop = forces.GetTroop(baseId);
        ChienPhapInfo tactics = ChienPhapInfo.mapInfo[troop.ChienPhapId];
        if (string.IsNullOrEmpty(tactics.HeroText2))
            return tactics.HeroText1;

        // Range(0, 50) yields 0 to 49; the 25 odd values pick HeroText2, so each text has an even
        // chance.
        return UnityEngine.Random.Range(0, 50) % 2 != 0 ? tactics.HeroText2 : tactics.HeroText1;
    }

    /// <summary>
    /// Picks uniformly from indexes 0 to 9 without excludeIdx; for example, excludeIdx 3 leaves
    /// nine candidates, and -1 excludes none, leaving ten.
    /// </summary>
    int GetCombatText(int excludeIdx)
    {
        List<int> candidates = new List<int>();
        for (int i = 0; i < 10; i++)
        {
            if (i != excludeIdx)
                candidates.Add(i);
        }

        return candidates[UnityEngine.Random.Range(0, candidates.Count)];
    }

    /// <summary>
    /// Applies a tactic's visual effect, for turn types 1 and 2 only.
    /// </summary>
    void ShowEffect(int roundIdx, int turnIdx)
    {
        CombatTurnPack turn = _fightingScript.Rounds[roundIdx].Turns[turnIdx];
        int turnType = turn[0];
        if (turnType != 1 && turnType != 2)
            return;

        int tacticsId = turn[1];
        ChienPhapInfo tactics = ChienPhapInfo.mapInfo[tacticsId];
        // Targets 1 and 2 go to the acting side's panel (the left when the turn is the attacker's)
        // with true. Targets 3 and 4 go to the opposite panel with false. The second argument is
        // turn[2], 0, turn[3] or -1 respectively, and any other target shows nothing.
        switch (tactics.EffectTarget)
        {
            case 1:
                if (turn.IsAttacker)
                    leftPlayer.TakeEffect(tacticsId, turn[2], true);
                else
                    rightPlayer.TakeEffect(tacticsId, turn[2], true);
                break;
            case 2:
                if (turn.IsAttacker)
                    leftPlayer.TakeEffect(tacticsId, 0, true);
                else
                    rightPlayer.TakeEffect(tacticsId, 0, true);
                break;
            case 3:
                if (turn.IsAttacker)
                    rightPlayer.TakeEffect(tacticsId, turn[3], false);
                else
                    leftPlayer.TakeEffect(tacticsId, turn[3], false);
                break;
            case 4:
                if (turn.IsAttacker)
                    rightPlayer.TakeEffect(tacticsId, -1, false);
                else
                    leftPlayer.TakeEffect(tacticsId, -1, false);
                break;
        }
    }

    /// <summary>
    /// Applies the damage of one turn; turn types other than 1, 2, 4 and 5 apply none.
    /// </summary>
    void ShowDamage(int roundIdx, int turnIdx)
    {
        CombatTurnPack turn = _fightingScript.Rounds[roundIdx].Turns[turnIdx];
        int turnType = turn[0];
        if (turnType == 1 || turnType == 2)
        {
            int tacticsId = turn[1];
            // Tactic 22 hands the whole turn pack to the opposing panel's TakeDamageAll, tactic 24
            // applies turn[52] to the acting side's own panel, and any other tactic applies
            // turn[5] to the opposing panel.
            if (tacticsId == 22)
            {
                if (turn.IsAttacker)
                    rightPlayer.TakeDamageAll(turn);
                else
                    leftPlayer.TakeDamageAll(turn);
            }
            else if (tacticsId == 24)
            {
                int damage = turn[52];
                if (turn.IsAttacker)
                    leftPlayer.TakeDamage(damage);
                else
                    rightPlayer.TakeDamage(damage);
            }
            else
            {
                int damage = turn[5];
                if (turn.IsAttacker)
                    rightPlayer.TakeDamage(damage);
                else
                    leftPlayer.TakeDamage(damage);
            }
        }

        // For types 4 and 5 both panels take damage at once, left from turn[38] and right from
        // turn[39], regardless of turn.IsAttacker.
        if (turnType == 5 || turnType == 4)
        {
            BattlePlayer attacker = leftPlayer;
            BattlePlayer defender = rightPlayer;
            attacker.TakeDamage(turn[38]);
            defender.TakeDamage(turn[39]);
        }
    }
}
