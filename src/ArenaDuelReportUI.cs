/*
 * Lists the four fights of an arena duel and lets the player view one as a report or replay it as
 * a battle. ShowReport and PlayReport both load the chosen fight's script with the duelId saved by
 * Show, and do nothing when the load fails or returns no script. PlayReport swaps to BattleUI
 * behind a fade, and ExitBattle swaps back the same way.
 */
using UnityEngine.UI;
using UnityEngine;
using Tacticsoft;
using TMPro;

public class ArenaDuelReportUI : UIController
{
    public TextMeshProUGUI[] reports;
    
    private DialogAnim dialogAnim;
    private int duelId;

    public void Show(int arenaDuelId, string teamA, string teamB, System.Action onClose)
    {
        this.duelId = arenaDuelId;
        // Labels 0 and 1 list team A first; labels 2 and 3 reverse the order to team B first.
        this.reports[0].text = TextData.getClientText((int)CaptionTextId.ClientText.FORMAT_ARENA_PAIR_FIGHT, new object[] { teamA, teamB });
        this.reports[1].text = TextData.getClientText((int)CaptionTextId.ClientText.FORMAT_ARENA_PAIR_FIGHT, new object[] { teamA, teamB });
        this.reports[2].text = TextData.getClientText((int)CaptionTextId.ClientText.FORMAT_ARENA_PAIR_FIGHT, new object[] { teamB, teamA });
        this.reports[3].text = TextData.getClientText((int)CaptionTextId.ClientText.FORMAT_ARENA_PAIR_FIGHT, new object[] { teamB, teamA });
        
        this.dialogAnim.PlayShow(onClose);
    }

    public void ShowReport(int id)
    {
        // id picks the fight within the duel; the script is opened read-only in BattleReportUI,
        // which is released on close.
        GameFlow.Instance.NET_ArenaLoadDuelScript(this.duelId, id, (response) =>
        {
            if (response.Success && response.Script != null)
            {
                GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BattleReportUI>("UI/BattleReportUI", (reportUI) => {
                    reportUI.Show(false, response.Script, false,
                    () =>
                    {
                        GameUI.Instance.ReleaseUI(reportUI);
                    },
                    () =>
                    {

                    });
                });
            }
        });
    }

    public void PlayReport(int id)
    {
        GameFlow.Instance.NET_ArenaLoadDuelScript(this.duelId, id, (response) =>
        {
            if (response.Success && response.Script != null)
            {
                // Input and sound are turned off before the fade; the input is turned back on only
                // when the fade-in step finishes.
                GameUI.Instance.SetActiveInteraction(false);
                GameFlow.Instance.FadeOutSound();
                var director = SceneDirector.Instance;
                director.Transtion(new TransitionFade
                {
                    duration = 0.5f,
                    tweenIn = TweenFunc.TweenType.Cubic_EaseOut,
                    tweenOut = TweenFunc.TweenType.Cubic_EaseOut,
                    onStepOutDidFinish = () =>
                    {
                        // Bring BattleUI on top of all UI history
                        var battleUI = GameUI.Instance.ShowUIOnTop<BattleUI>("UI/BattleUI");
                        // BattleUI reports on exit the extra screens it opened, which ExitBattle
                        // releases.
                        battleUI.Setup(false, response.Script, false,
                        (releaseUIs) =>
                        {
                            this.ExitBattle(battleUI, releaseUIs);
                        });
                    },
                    onStepInDidFinish = () =>
                    {
                        GameUI.Instance.SetActiveInteraction(true);
                        GameFlow.Instance.PlaySoundBattle();
                    }
                });
            }
        });
    }

    void ExitBattle(UIController battleUI, UIController[] releaseUIs)
    {
        GameUI.Instance.SetActiveInteraction(false);
        GameFlow.Instance.FadeOutSound();
        var director = SceneDirector.Instance;
        director.Transtion(new TransitionFade
        {
            duration = 0.5f,
            tweenIn = TweenFunc.TweenType.Cubic_EaseOut,
            tweenOut = TweenFunc.TweenType.Cubic_EaseOut,
            onStepOutDidFinish = () =>
            {
                // The extra screens are released before BattleUI itself, and the null case is
                // allowed.
                if (releaseUIs != null)
                {
                    foreach (var ui in releaseUIs)
                    {
                        GameUI.Instance.ReleaseUI(ui);
                    }
                }
                GameUI.Instance.ReleaseUI(battleUI);
            },
            onStepInDidFinish = () =>
            {
                GameUI.Instance.SetActiveInteraction(true);
                GameFlow.Instance.PlaySoundHome();
            }
        });
    }

    void Awake()
    {
        this.dialogAnim = GetComponent<DialogAnim>();
    }
}
