/*
 * Tab for an event with four purchase milestones. Awake loads the fixed reward ids 60 to 63 into
 * the four cells. Refresh reads Event3004Data to show the purchased cash, each milestone's taken
 * state, and either the claim button or a status line.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EventTab3004 : UIGroup
{

    public TextMeshProUGUI purchasedCash;
    public TextMeshProUGUI status;
    public GameObject objGetReward;

    public Reward3004Cell[] rewards;

    public void Refresh()
    {
        var d = GameFlow.Instance.ClientModel.Activity.Event3004Data;

        purchasedCash.text = string.Format(TextData.getClientText(209), d.PurchasedCash);

        // A milestone shows its taken panel once it can be claimed or has been claimed; the second
        // flag picks the label.
        rewards[0].ShowTaken(d.CanGetReward1 || d.IsGot1, d.IsGot1);
        rewards[1].ShowTaken(d.CanGetReward2 || d.IsGot2, d.IsGot2);
        rewards[2].ShowTaken(d.CanGetReward3 || d.IsGot3, d.IsGot3);
        rewards[3].ShowTaken(d.CanGetReward4 || d.IsGot4, d.IsGot4);

        var canReceive = d.CanGetReward();
        objGetReward.SetActive(canReceive);
        status.gameObject.SetActive(!canReceive);
        if (!canReceive) {
            // Text 219 is shown until the fourth milestone is got, and 387 after that.
            status.text = !d.IsGot4 ?
                TextData.getClientText(219) : TextData.getClientText(387);// CHUA_DAT_MOC_NAP_NAY	// VUOT_MUC_THU_THACH
        }
    }

    void Awake()
    {
        rewards[0].ShowReward(60);
        rewards[1].ShowReward(61);
        rewards[2].ShowReward(62);
        rewards[3].ShowReward(63);
    }

}
