/*
 * Shows or hides a UI object through a cached CanvasGroup, then calls OnSwitch so subclasses can
 * react.
 */
using UnityEngine;

public class UIGroup : MonoBehaviour {
	protected CanvasGroup canvasGroup;

	public void Switch (bool active) {
		if ( active && !gameObject.activeSelf) {
			gameObject.SetActive (true);
		} else if ( !active && gameObject.activeSelf && null == canvasGroup ) {
			canvasGroup = gameObject.GetComponent<CanvasGroup>();
			if ( null == canvasGroup ) {
				canvasGroup = gameObject.AddComponent<CanvasGroup>();
			}
		}
		if (null != canvasGroup) {
			canvasGroup.alpha = (!active)? 0 : 1;
			canvasGroup.interactable = active;
			canvasGroup.blocksRaycasts = active;
		}
		if (enabled != active) {
			enabled = active;
		}
		OnSwitch (active);
	}
	
	protected virtual void OnSwitch (bool active) {
	}
}
