/*
 * Shows one donation option: its bonus points and its cost, checked against the player's cash or
 * gold.
 */
using TMPro;
using UnityEngine;

public class LMDonateItem : MonoBehaviour {
    public int donateId;
    public TextMeshProUGUI bonusPoints;
    public GiftResourceCell cost;

    public void Show(long cash, long gold) {
        LMDonationInfo donateInfo = LMDonationInfo.mapInfo[donateId];
        bonusPoints.text = string.Format("+{0}", donateInfo.DiemLM);
        // Options with any cash price are charged in cash; all others fall back to their gold
        // price.
        if (donateInfo.NeedCash > 0)
            cost.ShowCost(ResourceType.Cash, donateInfo.NeedCash, cash);
        else
            cost.ShowCost(ResourceType.Gold, donateInfo.NeedGold, gold);
    }
}
