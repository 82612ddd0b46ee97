/*
 * Plays a hero effect animation with a portrait and a text. Play restarts the "hero_effect" state
 * from time 0 and clears two flags, which EffectTextShown and EffectEnd set again so that other
 * code can poll progress.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleHeroEffect : MonoBehaviour {
	public bool IsTextShown { get; private set; }
	public bool IsEffectEnd { get; private set; }

	public RawImage heroImage;
	public TextMeshProUGUI heroText;

	Animator animator;

	void Awake () {
		animator = GetComponent<Animator> ();
	}

	public void Play (Texture heroTexture, string text) {
		IsTextShown = false;
		IsEffectEnd = false;

		animator.Play ("hero_effect", -1, 0);
		heroImage.texture = heroTexture;
		heroText.text = text;
	}

	public void EffectTextShown () {
		IsTextShown = true;
	}

	public void EffectEnd () {
		IsEffectEnd = true;
	}
}
