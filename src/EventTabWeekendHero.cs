/*
 * Shows the weekend hero offer's purchase status and claim state from EventFreeHeroWeekendData,
 * switching between a claim button and a status label; Awake sets the XP icon once.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class EventTabWeekendHero : UIGroup {
    public TextMeshProUGUI statusEvent;
    public Image _100kExp;
    public GameObject objButton;
    public TextMeshProUGUI statusReward;

    public EventTabWeekendHero() {}

    void Awake() {
        _100kExp.sprite = UIHelper.GetItemIcon(TDConst.ID_XP);
    }

    public void Refresh() {
        ClientModel model = GameFlow.Instance.ClientModel;
        EventFreeHeroWeekendData eventData = model.Activity.EventFreeHeroWeekendData;
        // True only when the server date falls on Saturday or Sunday; no week number is compared.
        bool isSameWeek = (model.ServerDate.DayOfWeek == System.DayOfWeek.Saturday || model.ServerDate.DayOfWeek == System.DayOfWeek.Sunday);
        if (isSameWeek) {
            statusEvent.text = eventData.IsPurchased ? 
                TextData.getClientText(TDConstKey.EventPurchased) :
                TextData.getClientText(TDConstKey.EventPurchase);
        } else {
            statusEvent.text = TextData.getClientText(TDConstKey.EventNotExpire);
        }

        // Checked in priority order: claimable shows the button, then already taken, then the
        // weekend-only message, else the not-running text; only the first case keeps the button
        // visible.
        if (eventData.CanGetReward) {
            statusReward.gameObject.SetActive(false);
            objButton.SetActive(true);
        } else if (eventData.IsGot) {
            objButton.SetActive(false);
            statusReward.gameObject.SetActive(true);
            statusReward.text = TextData.getClientText(TDConstKey.Received);
        } else if (isSameWeek) {
            objButton.SetActive(false);
            statusReward.gameObject.SetActive(true);
            statusReward.text = TextData.getClientText(434);
        } else {
            objButton.SetActive(false);
            statusReward.gameObject.SetActive(true);
            statusReward.text = TextData.getClientText(TDConstKey.EventNotExpire);
        }
    }
}
