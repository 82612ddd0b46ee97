/*
 * Shows one castle's line in an equipment section: castle name, hourly rate, and the assigned
 * hero's icon when staff is positive. Index lets the parent row find the castle again.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoldierEquipCastleIncCell: MonoBehaviour
{
	public TMPro.TextMeshProUGUI castleName;
	public TMPro.TextMeshProUGUI amount;
	public RawImage assignedHero;
	public GameObject objGroupHero;

	public int Index
	{
		get;
		private set;
	}
	
	public void Show(int index, string name, long incVal, int staff)
	{
		Index = index;
		castleName.text = name;
		amount.text = string.Format("+{0}/h", Utility.StringHelper.FormatNumber(incVal));

		objGroupHero.SetActive(staff > 0);
		if (staff > 0)
		{
			assignedHero.texture = UIHelper.GetHeroIcon(staff);
		}
	}
}
