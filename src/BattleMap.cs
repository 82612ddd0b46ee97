/*
 * Shows the first numBases camps and hides the rest, passing !isAttacker to each shown camp as its
 * playerWin value.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class BattleMap : MonoBehaviour {
	public List<BattleCamp> listCamps;

	public void Show (int numBases, bool isAttacker) {
		for (int i = 0; i < listCamps.Count; i++) {
			listCamps [i].gameObject.SetActive (i < numBases);
			if (i < numBases) {
				listCamps [i].Show (!isAttacker);
			}
		}
	}
}
