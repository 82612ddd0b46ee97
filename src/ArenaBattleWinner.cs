/*
 * Shows one winner slot: the hero icon, the name and id, and the arena coin reward, or an empty
 * state when there is no warrior.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ArenaBattleWinner : MonoBehaviour
{
    public GameObject objContent;
    public GameObject objNone;
    public RawImage leaderImage;
    public TextMeshProUGUI leaderName;
    public GiftResourceCell itemCell;

    public void Show(WarriorModel warrior, int rewardCoin)
    {
        this.objContent.SetActive(warrior != null);
        this.objNone.SetActive(warrior == null);
        if(warrior != null)
        {
            this.leaderImage.texture = UIHelper.GetHeroIcon(warrior.WarlordId);
            // The name goes on the first line and the id, in brackets, on the second.
            this.leaderName.text = string.Format("{0}\n({1})", warrior.UserName, warrior.UserId);
            this.itemCell.Show((int)GiftModel.ItemEnum.COINARENA, rewardCoin);
        }
    }
}
