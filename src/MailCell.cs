/*
 * Table row for one mail, showing read state, a selection toggle or a reward marker, title,
 * sender, date and, for expiring mail, a countdown. Update refreshes the countdown once per whole
 * second of Time.time, and OnExpired is raised when the remaining time reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

using Tacticsoft;
using UnityEngine.Events;

[System.Serializable]
public class ExpiredEvent : UnityEvent { }

public class MailCell : TableViewCell
{
    public int Index { get; private set; }

    public ExpiredEvent OnExpired;
    public static Sprite sprMailNew;
    public static Sprite sprMailOld;

    public bool RunningTimer { get; private set; }
    public int prevSec = 0;

    public Image readStatus;
    public Toggle toggleSelected;
    public GameObject objReward;
    public TMPro.TextMeshProUGUI title;
    public TMPro.TextMeshProUGUI sender;
    public TMPro.TextMeshProUGUI date;
    public TMPro.TextMeshProUGUI deleteTimer;

    /// <summary>
    /// Server-time expiry of the shown mail; zero means the mail has no countdown.
    /// </summary>
    private long expiredAt;

    public void Show(int row, GiftPack gift, bool selected)
    {               
        Index = row;

        readStatus.sprite = gift.IsNew ? sprMailNew : sprMailOld;
        readStatus.SetNativeSize();

        // The selection toggle appears only for mail whose reward is claimed or that has no
        // reward, and the reward marker appears in the opposite case. As a result, mail with
        // unclaimed rewards cannot be selected.
        toggleSelected.gameObject.SetActive(gift.GotAt > 0 || gift.IsEmptyGift());
        ShowSelected(selected);
        objReward.SetActive(gift.GotAt == 0 && !gift.IsEmptyGift());

        title.text = gift.Title;
        // 戰鬥(2)，去掉回復的次數，只保留類型
        string type;
        // When the title carries a reply count above zero, the text is rebuilt as the type
        // followed by the count in brackets.
        int replyCount = UIHelper.ProcessMailTitle(gift.Title, out type);
        // 只要次數超過零(原本的逾等於零)，Server傳過來的title會自動加回復的次數
        if (replyCount > 0)
        {
            title.text = string.Format("{0}({1})", type, replyCount);
        }
        sender.text = string.Format(TextData.getClientText(257), string.IsNullOrEmpty(gift.Sender) ? TextData.getClientText(258) : gift.Sender);
        date.text = UIHelper.LocalTime(gift.CreateAt).ToString("HH:mm:ss dd/MM/yyyy");            
        expiredAt = gift.ExpireAt;
        RefreshTimer();
    }    

    public void ShowSelected(bool selected)
    {
        toggleSelected.isOn = selected;
    }

    void RefreshTimer()
    {
        // Stores the current whole second, so Update refreshes only when that second changes.
        prevSec = (int)Time.time;

        RunningTimer = expiredAt > 0;
        deleteTimer.transform.parent.gameObject.SetActive(RunningTimer);

        if (RunningTimer)
        {
            // Remaining seconds are clamped at zero. For example, expiry 1000 with server time
            // 1003 shows 0 and fires OnExpired.
            int remain = (int)(expiredAt - ClientModel.ServerNow);
            remain = Mathf.Max(0, remain);

            deleteTimer.text = string.Format(TextData.getClientText(259), UIHelper.RunningTimer(remain));
            if (remain == 0)
            {
                OnExpired.Invoke();
            }
        }
    }

    void Update()
    {
        if (RunningTimer)
        {
            int nowSec = (int)Time.time;
            if (prevSec != nowSec)
            {
                RefreshTimer();
            }
        }
    }
}
