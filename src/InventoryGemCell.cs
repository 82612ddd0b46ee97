/*
 * Shows one gem slot: the icon and count for a positive id, the retrieve marker for id -1, and
 * neither icon nor marker for other ids.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class InventoryGemCell : MonoBehaviour
{
	public Image gemIcon;
	public TextMeshProUGUI gemCount;
	public GameObject objRetrieve; // thu hồi ngọc
	public int Index
	{ get; set; }

	public void ShowGem(int gemId, int count, bool optionCount = false)
	{
		gemIcon.gameObject.SetActive(gemId > 0);
		if (gemId > 0)
		{
			gemIcon.sprite = UIHelper.GetGemIcon(gemId);
			// With optionCount set, a count of 1 hides the number.
			var actived = !optionCount || count > 1;
			gemCount.gameObject.SetActive(actived);
			gemCount.text = string.Format("{0}", count.FormatNumberDecimal());
		}

		if (objRetrieve != null)
		{
			objRetrieve.SetActive(gemId == -1);
		}
	}
}
