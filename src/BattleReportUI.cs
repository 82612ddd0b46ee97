/*
 * Builds the scrollable battle report dialog. Show sets the result header from the viewer's side,
 * optionally lists reward resources, lets each BattleReportPlayer build its hero column, then
 * writes every turn's text into the script block. A running height and a downward stackY place
 * each section below the last and size the content rect to fit. Clicking a hero cell starts a
 * coroutine that rebuilds a hero list in slot order, loads the hero detail UI and opens it at the
 * cell's index. The click handlers read the fighting script stored by Show, so Show must run
 * first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleReportUI : UIController
{
    public TextMeshProUGUI reportResult;
    public TextMeshProUGUI rewardsResult;
    public Color colorWin;
    public Color colorLose;
    public Sprite sprShield;
    public Image reportType;
    public RectTransform rectContent;
    public BattleReportPlayer leftPlayer;
    public BattleReportPlayer rightPlayer;
    public RectTransform rectRewards;
    public RectTransform rootHeroes;
    public RectTransform scriptRoot;
    public TextMeshProUGUI scriptDetail;
    public Text detailSample;
    public GiftResourceCell sampleResource;
    public GameObject objBtnRevenge;

    DialogAnim dialogAnim;

    void Awake()
    {
        // Show calls this at once, so Awake must have run before Show.
        dialogAnim = GetComponent<DialogAnim>();
    }

    private FightingScript _fightingScript;
    private Action _onRevenge;

    public void Show(bool isDefender, FightingScript fightingScript, bool canRevenge, Action onClose, Action onRevenge = null)
    {
        dialogAnim.PlayShow(onClose);
        _fightingScript = fightingScript;
        _onRevenge = onRevenge;
        // The revenge button is shown only to a defender when revenge is allowed.
        objBtnRevenge.SetActive(isDefender && canRevenge);
        if (isDefender)
        {
            reportType.sprite = sprShield;
            reportResult.text = fightingScript.IsWin ? TextData.getClientText(186) : TextData.getClientText(187);
            // The colours are swapped relative to the attacker branch: for a defender, IsWin is
            // shown in colorLose.
            reportResult.color = fightingScript.IsWin ? colorLose : colorWin;
            rewardsResult.text = TextData.getClientText(190);
            rewardsResult.color = colorLose;
        }
        else
        {
            reportResult.text = fightingScript.IsWin ? TextData.getClientText(188) : TextData.getClientText(189);
            reportResult.color = fightingScript.IsWin ? colorWin : colorLose;
            rewardsResult.text = TextData.getClientText(191);
            rewardsResult.color = colorWin;
        }

        // begin report generation
        float height = 270;

        float stackY = -310;

        // Rewards need IsWin, a defender KingdomId other than 6 and a non-empty reward; they add
        // 240 of height and move later sections 225 lower.
        bool showRewards = fightingScript.IsWin && fightingScript.DefenderInfo.KingdomId != 6;
        showRewards &= !fightingScript.Reward.IsEmpty();
        rectRewards.gameObject.SetActive(showRewards);
        if (showRewards)
        {
            height += 240;
            stackY -= 225;
            var resources = fightingScript.Reward.Resources;
            foreach (var cell in resources.Dictionary)
            {
                var imgRes = Instantiate(sampleResource);
                imgRes.gameObject.SetActive(true);
                imgRes.transform.SetParent(sampleResource.transform.parent, false);
                imgRes.Show(cell.Value.Type, cell.Value.Quantity, true);
            }
        }

        stackY -= 5;
        var anchoredPos = rootHeroes.anchoredPosition;
        anchoredPos.y = stackY;
        rootHeroes.anchoredPosition = anchoredPos;
        var gainExps = new Dictionary<int, UpdateHeroCell>();
        // Filled from the reward and passed only to the viewer's own side, so only that column
        // shows exp.
        fightingScript.Reward.GetUpdateHeroes(gainExps);

        // info header
        int lastDefId = -1;

        // Only for an attacker who did not win is the defender column cut at the last round's
        // DefId; otherwise -1 shows the whole list.
        if (fightingScript.IsAttacker && !(fightingScript.IsWin))
        {
            int rCount = fightingScript.Rounds.Count;
            if (rCount > 0)
            {
                var roundScr = fightingScript.Rounds[rCount - 1];
                lastDefId = roundScr.DefId;
            }
        }
        float heightAtk = leftPlayer.ShowReport(
            fightingScript.AttakerInfo,
            fightingScript.AtkForces, fightingScript.AtkHeroes,
            fightingScript.AtkNhietHuyet, fightingScript.AtkStrength,
            -1,
            isDefender ? null : gainExps);

        float heightDef = rightPlayer.ShowReport(
            fightingScript.DefenderInfo,
            fightingScript.DefForces, fightingScript.DefHeroes,
            fightingScript.DefNhietHuyet, fightingScript.DefStrength,
            lastDefId,
            isDefender ? gainExps : null);

        // The taller column sets the space, plus 15 of spacing.
        height += 15 + Mathf.Max(heightAtk, heightDef);
        stackY -= Mathf.Max(heightAtk, heightDef);

        // script header
        stackY -= 15;
        anchoredPos = scriptRoot.anchoredPosition;
        anchoredPos.y = stackY;
        scriptRoot.anchoredPosition = anchoredPos;

        StringBuilder sbScript = new StringBuilder();

        int tot = fightingScript.Rounds.Count;
        for (int idRound = 0, fin = tot; idRound < fin; ++idRound)
        {
            var round = fightingScript.Rounds[idRound];
            // One line per turn, with a blank line after each round.
            for (int j = 0, fin2 = round.Turns.Dictionary.Count; j < fin2; ++j)
            {
                string lineText = DataHelper.CombatTurnText(_fightingScript, idRound, j);
                sbScript.AppendLine(lineText);
            }
            sbScript.AppendLine();
        }
        scriptDetail.text = sbScript.ToString();
        // Measures the text with the legacy Text sample at scale factor 1, adds 50 of padding and
        // sizes the script block to that.
        var textGenSets = detailSample.GetGenerationSettings(detailSample.rectTransform.rect.size);
        textGenSets.scaleFactor = 1;
        float scriptHeight = detailSample.cachedTextGeneratorForLayout.GetPreferredHeight(scriptDetail.text, textGenSets) + 50;
        scriptRoot.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, scriptHeight);
        height += scriptHeight + 15;
        rectContent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
    }

    public void Revenge()
    {
        if (_onRevenge != null)
        {
            _onRevenge();
        }
    }

    public void ShowHeroInfoLeft(BattleReportHeroCell cell)
    {
        ShowHeroInfo(cell, true);
    }

    public void ShowHeroInfoRight(BattleReportHeroCell cell)
    {
        ShowHeroInfo(cell, false);
    }

    void ShowHeroInfo(BattleReportHeroCell cell, bool left)
    {
        // Placeholder cells carry Index -1 and open nothing.
        if (cell.Index < 0)
        {
            return;
        }
        StartCoroutine(ShowHeroDetail(cell, left));
    }

    IEnumerator ShowHeroDetail(BattleReportHeroCell cell, bool left)
    {
        var forces = left ? _fightingScript.AtkForces : _fightingScript.DefForces;
        var heroes = left ? _fightingScript.AtkHeroes : _fightingScript.DefHeroes;
        var info = left ? _fightingScript.AttakerInfo : _fightingScript.DefenderInfo;
        // Uses the name of the kingdom's capital, or the user id when KingdomId is 6.
        string castleName = info.KingdomId != 6 ? CastleInfo.mapInfo[KingdomInfo.mapInfo[info.KingdomId].Capital].Name : info.UserId;
        int lastHeroId = 0;
        // Applies the same rule as lastDefId in Show, so the right-side list stops at the same
        // hero.
        if (!left && _fightingScript.IsAttacker && !(_fightingScript.IsWin))
        {
            int rCount = _fightingScript.Rounds.Count;
            if (rCount > 0)
            {
                var roundScr = _fightingScript.Rounds[rCount - 1];
                lastHeroId = _fightingScript.DefForces.GetTroop(roundScr.DefId).HeroId;
            }
        }
        // models
        var listKeys = new List<int>(forces.Dictionary.Keys);
        listKeys.Sort();
        var listHeroes = new List<HeroModel>();
        // Usable troops in slot order, so cell.Index picks the matching hero; an index past the
        // end opens nothing.
        foreach (int key in listKeys)
        {
            var troop = forces[key];
            bool ok = troop.HeroId > 0 && troop.SoldierId > 0 && troop.DeployedNumber > 0;
            if (ok)
            {
                listHeroes.Add(heroes.Find(h => { return h.Id == troop.HeroId; }));
                if (troop.HeroId == lastHeroId)
                {
                    break;
                }
            }
        }
        if (cell.Index < listHeroes.Count)
        {
            // Requests the detail UI, waits a frame at a time until it is loaded, then loads the
            // hero image before showing it.
            GameUI.Instance.CheckAndLoadUI("UI/HeroDetailUI", true);
            while (!GameUI.Instance.IsUILoaded("UI/HeroDetailUI", true))
            {
                yield return null;
            }
            var detailUI = GameUI.Instance.GetLoadedUI("UI/HeroDetailUI").GetComponent<HeroDetailUI>();
            yield return StartCoroutine(detailUI.detailContentHero.SetHeroImage(listHeroes[cell.Index].Id));
            GameUI.Instance.ShowUIWithOverlayBackgroundAsync<HeroDetailUI>("UI/HeroDetailUI", (heroDetailUI) =>
            {
                heroDetailUI.ShowHero(listHeroes, 0, cell.Index, info.Glory, DataHelper.GloryLevel(info.Glory), castleName, true, null, () =>
                {
                    // The detail UI is released when it is closed.
                    GameUI.Instance.ReleaseUI(heroDetailUI, false);
                });
            });
        }
    }
}
