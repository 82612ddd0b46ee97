/*
 * Wraps the native payment tab in an animated dialog and switches the tab on or off as this UI
 * becomes active or inactive.
 */
using System;
using UnityEngine;

public class PaymentUI : UIController {
	public PaymentTabNative tabNative;

	DialogAnim dialogAnim;

	public void Show(Action onClose) {
		dialogAnim.PlayShow(onClose);
	}

	void Awake() {
		dialogAnim = GetComponent<DialogAnim>();
	}

	public override void OnUIActive() {
		tabNative.Switch(true);
	}

	public override void OnUIDeactive() {
		tabNative.Switch(false);
	}
}
