/*
 * Guild donation dialog that shows the player's guild points and today's points, and lets each
 * donate item show its offer against the current cash and gold. Refresh reads GuildPoints and
 * stores its version. OnUIRefresh redraws only when that version changes, and closes the dialog
 * once the player's guild id is 0.
 */
using UnityEngine;
using TM = TMPro;

public class GuildDonateUI : UIController
{
    public TM.TextMeshProUGUI guildPoints;
    public TM.TextMeshProUGUI todayPoints;
    public LMDonateItem[] donateItems;

    DialogAnim dialogAnim;
    int versionDonate = 0;
    DiemLienMinh donateData;

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }

    /// <summary>
    /// Show must run before OnUIRefresh, because donateData is only set inside Refresh.
    /// </summary>
    public void Show(System.Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        Refresh();
    }

    public void ShowHelp()
    {
        GameUI.Instance.ShowMessage(TextData.getClientText(59), TextData.getClientText(486), TM.TextAlignmentOptions.Left, 850);
    }

    public void ShowRank()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<GuildMembersDonateUI>("UI/GuildMembersDonateUI", (rankUI) => {
            rankUI.Show(() => {
                GameUI.Instance.ReleaseUI(rankUI, true);
            });
        });
    }

    public void Donate(LMDonateItem item)
    {
        GameFlow.Instance.NET_LMDonate(item.donateId, (success) =>
        {
            // On success the panel is redrawn at once, without waiting for a version change.
            if (success)
            {
                Refresh();
            }
        }, true);
    }

    public override void OnUIRefresh()
    {
        var clientModel = GameFlow.Instance.ClientModel;
        if (clientModel.CommunicationData.GuildId == 0)
        {
            dialogAnim.Close();
            return;
        }
        if (versionDonate != donateData.Version)
        {
            Refresh();
        }

    }

    void Refresh()
    {
        var clientModel = GameFlow.Instance.ClientModel;
        donateData = clientModel.CommunicationData.GuildPoints;
        versionDonate = donateData.Version;
        guildPoints.text = string.Format("{0} {1}", TextData.getClientText(465), Utility.StringHelper.FormatNumberDecimal(donateData.Points));
        // Today's total is daily donation plus activity points, so 300 and 50 show as 350.
        var p = donateData.DailyDontate + donateData.ActivityPoints;
        todayPoints.text = string.Format("{0} {1}", TextData.getClientText(466), Utility.StringHelper.FormatNumberDecimal(p));

        var cash = clientModel.GameModel.Cash;
        var gold = clientModel.RealGold();

        foreach (LMDonateItem item in donateItems)
        {
            item.Show(cash, gold);
        }
    }
}
