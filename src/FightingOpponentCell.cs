/*
 * Draws one opponent slot in a grid: capital icon, name with glory level, guild, flag and a shield
 * countdown. Show fills the slot from an IndexModel or hides its content for null. Update then
 * refreshes the countdown once per whole second until the shield expires.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FightingOpponentCell : MonoBehaviour
{
    public GameObject objContent;

    public Image capital;

    public TextMeshProUGUI opponentName;

    public GameObject objProtect;

    public TextMeshProUGUI protectTimer;

    public Image guildIcon;

    public TextMeshProUGUI guildName;

    public Transform rootFlag;

    private bool runningTimer;

    private IndexModel opponentInfo;

    private int prevSec;

    public int Index { get; private set; }

    public void Show(int index, IndexModel info)
    {
        Index = index;
        opponentInfo = info;
        // A null info hides the content and stops the timer.
        objContent.SetActive(info != null);
        runningTimer = false;
        if (info != null)
        {
            capital.sprite = CaldaRenAssets.GetCapitalIcon(info.KingdomId);
            opponentName.text = $"{info.RoleId} ({DataHelper.GloryLevel(info.Glory)})";
            // A positive remaining shield time shows the protection badge and starts the
            // countdown.
            int num = info.ShieldTimer(ClientModel.ServerNow);
            runningTimer = num > 0;
            objProtect.SetActive(runningTimer);
            if (runningTimer)
            {
                RefreshTimer();
            }

            guildIcon.gameObject.SetActive(info.GuildId > 0);
            guildName.transform.parent.gameObject.SetActive(info.GuildId > 0);
            if (info.GuildId > 0)
            {
                guildIcon.sprite = UIHelper.GetGuildIcon(info.GuildType);
                guildName.text = $"《{info.GuildName}》";
            }

            // The previous flag is removed before the new kingdom's flag prefab is added, so a
            // reused cell does not stack flags.
            if (rootFlag.childCount > 0)
            {
                Object.Destroy(rootFlag.GetChild(0).gameObject);
            }

            GameObject gameObject = Object.Instantiate(Resources.Load("flags/castleflag" + info.KingdomId) as GameObject);
            gameObject.transform.SetParent(rootFlag, worldPositionStays: false);
            gameObject.transform.localPosition = Vector3.zero;
        }
    }

    private void Update()
    {
        // Example: at Time.time 12.4 prevSec becomes 12, and the next refresh happens once
        // Time.time reaches 13.
        if (runningTimer && prevSec != (int)Time.time)
        {
            RefreshTimer();
        }
    }

    private void RefreshTimer()
    {
        prevSec = (int)Time.time;
        int num = opponentInfo.ShieldTimer(ClientModel.ServerNow);
        // When the shield runs out, the badge hides and Update stops refreshing.
        runningTimer = num > 0;
        if (runningTimer)
        {
            protectTimer.text = UIHelper.RunningTimer(num);
        }
        else
        {
            objProtect.SetActive(value: false);
        }
    }
}
