/*
 * Shows the current season's art, name, description and a live countdown to the next season. Show
 * copies the season and the switch time from the game model. RefreshSeason and RefreshTimer then
 * redraw from those copies. OnUIRefresh re-runs the timer once per whole second, and an expired
 * countdown advances the season locally.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SeasonInfoUI : UIController {
    public TextMeshProUGUI title, bonus, timer;
    public RawImage background;

    private long nextSeasonTimer;
    private int season, prevSec;

    private DialogAnim dialogAnim;

    private void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }

    public void Show(System.Action onClose)
    {
        dialogAnim.ShowInstantlyAndHideNoAnim(onClose);
        GameModel gameModel = GameFlow.Instance.ClientModel.GameModel;
        season = gameModel.Season;
        nextSeasonTimer = gameModel.NextSeasonAt;
        RefreshSeason();
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    /// <summary>
    /// prevSec records the whole second of this update so OnUIRefresh skips repeat calls within it.
    /// </summary>
    private void RefreshTimer()
    {
        prevSec = (int)Time.time;
        int seconds = (int)(nextSeasonTimer - ClientModel.ServerNow);
        // Seasons cycle 1 to 4, so an expiry in season 4 goes to 1. The new deadline, ServerNow
        // plus 18000, makes the RefreshTimer call inside RefreshSeason take the countdown branch
        // instead of looping again.
        if (seconds < 0) {
            season++;
            if (season > 4)
                season = 1;
            nextSeasonTimer = ClientModel.ServerNow + 18000L;
            RefreshSeason();
        } else {
            timer.text = string.Format(TextData.getClientText(270), UIHelper.RunningTimer(seconds));
        }
    }

    private void RefreshSeason()
    {
        // The background texture is loaded by season number from the "Season/season" path in
        // Resources.
        background.texture = Resources.Load<Texture>("Season/season" + season);
        SeasonInfo info = SeasonInfo.mapInfo[season];
        title.text = info.Name.ToUpper();
        bonus.text = info.Description;
        RefreshTimer();
    }

    public override void OnUIRefresh()
    {
        int sec = (int)Time.time;
        if (prevSec != sec)
            RefreshTimer();
    }
}
