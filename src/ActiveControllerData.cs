/*
 * Hides a controller's UI by fading its CanvasGroup (adding one if absent) and disabling its
 * GraphicRaycaster; ActiveUI undoes this only while HiddenCanvas is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActiveControllerData {
	public UIController Controller;
	public CanvasGroup HiddenCanvas;
	public GraphicRaycaster Raycaster;
	public void ActiveUI() {
		if ( HiddenCanvas != null ) {
			HiddenCanvas.alpha = 1;
			HiddenCanvas.interactable = true;
			HiddenCanvas.blocksRaycasts = true;
			// Clearing it makes a second ActiveUI call do nothing until DisableUI runs again.
			HiddenCanvas = null;
			Raycaster.enabled = true;
		}
	}
	public void DisableUI() {
		if (HiddenCanvas == null) {
			HiddenCanvas = Controller.GetComponent<CanvasGroup>();
			if ( HiddenCanvas == null ) {
				HiddenCanvas = Controller.gameObject.AddComponent<CanvasGroup>();
			}
		}
		HiddenCanvas.alpha = 0;
		HiddenCanvas.interactable = false;
		HiddenCanvas.blocksRaycasts = false;
		if ( Raycaster == null ) {
			Raycaster = Controller.GetComponent<GraphicRaycaster>();
		}
		Raycaster.enabled = false;
	}
}
