/*
 * Shows an equipment stock with its limit and safe amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoldierEquipCell : MonoBehaviour
{
	public TMPro.TextMeshProUGUI equipAmount, equipLimit;

	public void Show(long amount, long limit, long safe)
	{
		equipAmount.text = Utility.StringHelper.FormatNumber(amount);
		equipLimit.text = string.Format(TextData.getClientText(276), Utility.StringHelper.FormatNumber(limit), Utility.StringHelper.FormatNumber(safe));

		// The colour is reset to green first, so a reused cell drops an earlier red or yellow.
		// Above the limit shows red, above the safe amount yellow.
		equipAmount.color = Color.green;
		if (amount > limit)
		{
			equipAmount.color = Color.red;
		}
		else if (amount > safe)
		{
			equipAmount.color = Color.yellow;
		}
	}	
}
