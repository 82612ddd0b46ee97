/*
 * Help dialog that hands onClose to the DialogAnim fetched in Awake and plays its show animation.
 */
using UnityEngine;
using System;

public class MarketHelpUI : UIController {
    DialogAnim dialogAnim;

    public void Show(Action onClose) {
        dialogAnim.PlayShow(onClose);
    }

	void Awake() {
		dialogAnim = GetComponent<DialogAnim>();
	}
}
