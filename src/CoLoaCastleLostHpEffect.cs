/*
 * Shows lost HP as a minus-prefixed label, e.g. 15 shows "-15".
 */
using UnityEngine;
using TMPro;

public class CoLoaCastleLostHpEffect : MonoBehaviour {
    public TextMeshProUGUI hp;
	public void ShowLost(int lostHp) {
		hp.text = string.Format ("-{0}", lostHp);
	}
}
