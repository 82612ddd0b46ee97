/*
 * Table row for one payment price showing the name, the cash value and the bonus above cash, with
 * alternating row transparency.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PaymentPriceRow : Tacticsoft.TableViewCell
{
	public TextMeshProUGUI price;
	public TextMeshProUGUI cash;
	public TextMeshProUGUI bonus;
	public Image background;

	public int Index { get; private set; }

	public void ShowPirce(int index, Dictionary<string, object>p)
	{
		this.Index = index;
		price.text = p["name"] as string;
		cash.text = p["cash"] as string;
		int value = int.Parse(p["amount"] as string);
		// Bonus is amount minus cash, both parsed from strings; for example, amount 1200 and cash
		// 1000 show +200, and equal values show nothing.
		int bonusValue = value - int.Parse(p["cash"] as string);
		this.bonus.text = bonusValue != 0 ? string.Format("+{0}", bonusValue.ToString("#,##")) : string.Empty;
		var color = background.color;
		// Even rows use alpha 110/255 and odd rows 80/255, which stripes the list.
		color.a = index % 2 == 0 ? 110f/255f : 80f/255f;
		this.background.color = color;
	}
}
