/*
 * Sets the camp's icon from campType and the inverse of playerWin.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleCamp : MonoBehaviour {
	public int campType;
	public Image campIcon;

	public void Show (bool playerWin) {
		campIcon.sprite = CaldaRenAssets.GetBattleCampIcon (campType, !playerWin);
	}
}
