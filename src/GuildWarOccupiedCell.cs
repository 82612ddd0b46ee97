/*
 * Draws one map tile in player or enemy colors. When members occupy it, the tile also gets a
 * side-colored flag and a member count.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class GuildWarOccupiedCell : MonoBehaviour
{
	public Image cellFlag;
	public Image cellColor;
	public TextMeshProUGUI numOccupied;


    public void ShowCell(bool isCampLeft, bool isEnemy, int numMembers)
    {
		cellColor.sprite = isEnemy == false ? CaldaRenAssets.LMC_PlayerTile : CaldaRenAssets.LMC_EnemyTile;
		cellFlag.gameObject.SetActive(numMembers > 0);
		numOccupied.transform.parent.gameObject.SetActive(numMembers > 0);
		if(numMembers > 0)
		{
			cellFlag.sprite = isEnemy == false ? CaldaRenAssets.LMC_PlayerFlag : CaldaRenAssets.LMC_EnemyFlag;
			// The flag is mirrored on x for the left camp. With zero members the flag and count
			// panel are hidden and their contents left unchanged.
			cellFlag.transform.localScale = new Vector3(isCampLeft == false ? 1f : -1f, 1f, 1f);
        	numOccupied.text = numMembers.ToString();
			numOccupied.color = isEnemy == false ? UIHelper.ToColor(0xFFF5DAFF) : UIHelper.ToColor(0xFFD409FF);
		}
    }
}
