/*
 * Drives a tutorial overlay that shows either a touch hint or a talk box. The touch hint moves a
 * clip rect and a highlight over a target rect and adds an up, down or animated slider arrow. The
 * talk box types a hero's message out one character at a time, treating color-tagged words as
 * ColorToken spans so the markup stays valid. TalkNext first completes the typing, and the next
 * call invokes the callback given to Setup. OnEnable restarts coroutines that were stopped by
 * disabling.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Text;
using TMPro;

/// <summary>
/// Marks one '&lt;tag&gt;word&lt;/color&gt;' span: startIdx is the '&lt;' of the opening tag,
/// wordStarIdx is the first character after its '&gt;', and wordLen is the word's length.
/// </summary>
public class ColorToken {
	public int startIdx;
	public int wordStarIdx;
	public int wordLen;
	
	public ColorToken() {
		
	}
	
	//ky tu cuoi cung cua '</color>'
	public int FullLength {
		get {
			// Opening-tag length plus word length plus 8 for '</color>'. For
			// '<color=#f00>Hi</color>' at index 0 this is 12 + 2 + 8 = 22, the whole span.
			return wordLen + (wordStarIdx - startIdx) + 8;
		}
	}
}

public class TutorialStepUI : MonoBehaviour {
	public TextMeshProUGUI textSkip;
	public GameObject objGroupTouch;
	public RectTransform touchSpot;
	public RectTransform clipRect;
	public GameObject objGroupTalk;
	public RawImage imageHero;
	public TextMeshProUGUI heroMessage;
	
	public GameObject objArrowUp;
	public GameObject objArrowDown;
	public Transform transArrowSlider;
	public Transform transSliderFrom;
	public Transform transSliderTo;
	public float writingEffectSpeed;
	
	private System.Action onEndTalk;
	private bool isWritingEffect;
	private string talkMessage;
	private bool needPlayWritingEffect;
	private bool showingSliderArrow;
	private ColorToken currentToken;	//to mau chu
	
	public void Setup(System.Action endTalk) {
		onEndTalk = endTalk;
		HideAll();
	}
	
	public void HideAll() {
		objGroupTouch.SetActive(false);
		objGroupTalk.SetActive(false);
	}
	
	public void HideTouch() {
		// Moves the clip and spot far off screen, so the touch group stays up with no visible
		// highlight.
		clipRect.transform.position = new Vector3(99999, 99999, 0);
		touchSpot.position = clipRect.position;
		objGroupTouch.SetActive(true);
		objGroupTalk.SetActive(false);
	}
	
	public void ShowTouch(RectTransform rectTouch, Vector2 spotExtra, int arrowDir) {
		objGroupTouch.SetActive(true);
		objGroupTalk.SetActive(false);
		clipRect.transform.position = rectTouch.position;
		clipRect.sizeDelta = rectTouch.sizeDelta + spotExtra;
		touchSpot.position = rectTouch.position;
		// The spot is 12 units wider and taller than the clip so that it frames the target.
		touchSpot.sizeDelta = rectTouch.sizeDelta + new Vector2(12, 12) + spotExtra;
		
		objArrowUp.SetActive(arrowDir == 1);
		objArrowDown.SetActive(arrowDir == 0);
		bool showSliderArrow = arrowDir == 2;
		if (transArrowSlider.gameObject.activeInHierarchy != showSliderArrow) {
			transArrowSlider.gameObject.SetActive(showSliderArrow);
		}
		// The slider coroutine starts only on the switch into mode 2. Any other mode clears the
		// flag, which ends the coroutine's loop.
		if (!showingSliderArrow && arrowDir == 2) {
			showingSliderArrow = true;
			StartCoroutine(ShowArrowSlider());
		} else if (arrowDir != 2) {
			showingSliderArrow = false;
		}
	}
	
	public void ShowTalk(string message, int heroId) {
		objGroupTouch.SetActive(false);
		objGroupTalk.SetActive(true);
		// With a hero id, the message is a format string whose {0} receives the hero's name.
		talkMessage = heroId != 0 ? string.Format(message, UIHelper.HeroName(HeroInfo.mapInfo[heroId])) : message;
		
		heroMessage.text = string.Empty;
		// A coroutine cannot start on an inactive object, so the typing is deferred to OnEnable.
		if (gameObject.activeInHierarchy) {
			StartCoroutine(PlayWritingEffect());
		} else {
			needPlayWritingEffect = true;
		}
	}
	
	public void SetTalkImage(Texture image) {
        imageHero.texture = image;
	}
	
	IEnumerator ShowArrowSlider() {
		float time = 0.75f;
		float t = 0.0f;
		
		while (showingSliderArrow) {
			// Moves the arrow from From to To over 0.75 seconds, then waits 0.75 seconds and
			// starts over.
			transArrowSlider.localPosition = Vector2.Lerp(transSliderFrom.localPosition, transSliderTo.localPosition, t/time);
			yield return null;
			t += Time.deltaTime;
			if (t > time) {
				t = 0.0f;
				yield return new WaitForSeconds(0.75f);
			}
		}
	}
	
	IEnumerator PlayWritingEffect() {
		isWritingEffect = true;
		int idx = 0;
		currentToken = FindColorToken(idx);
		StringBuilder sb = new StringBuilder();
		while (isWritingEffect && idx < talkMessage.Length) {
			// At a tagged span, each step shows the text so far, the opening tag, the first i + 1
			// letters of the word and a closing '</color>', so the markup is always complete.
			if (currentToken != null && idx >= currentToken.startIdx) {
				for (int i = 0; i < currentToken.wordLen; i++) {
					if (!isWritingEffect) {
						break;
					}
					string colorText = sb.ToString() + ColorPrefix(currentToken) + talkMessage.Substring(currentToken.wordStarIdx, i + 1) + "</color>";
					heroMessage.text = colorText;
					yield return new WaitForSeconds(writingEffectSpeed);
				}
				sb.Append(ColorTokenWordFull(currentToken));
				// Jumps past the whole span and looks for the next tag after it.
				idx += currentToken.FullLength;
				currentToken = FindColorToken(idx);
			} else {
				sb.Append(talkMessage[idx]);
				heroMessage.text = sb.ToString();
				yield return new WaitForSeconds(writingEffectSpeed);
				++idx;
			}
		}
		// Whether typing finished or was cut short by TalkNext, the full message is shown at the
		// end.
		heroMessage.text = talkMessage;
		isWritingEffect = false;
	}
	
	ColorToken FindColorToken(int fromIdx) {
		int startColorIdx = talkMessage.IndexOf('<', fromIdx);
		if (startColorIdx >= 0) {
			ColorToken token = new ColorToken();
			token.startIdx = startColorIdx;
			// The word starts after the first '>' found from fromIdx and ends at the next '<'.
			token.wordStarIdx = talkMessage.IndexOf('>', fromIdx) + 1;
			token.wordLen = talkMessage.IndexOf('<', token.wordStarIdx) - token.wordStarIdx;
			return token;
		}
		return null;
	}
	
	string ColorPrefix(ColorToken token) {
		return talkMessage.Substring(token.startIdx, token.wordStarIdx - token.startIdx);
	}
	
	string ColorTokenWordFull(ColorToken token) {
		return talkMessage.Substring(token.startIdx, token.FullLength);
	}
	
	public void TalkNext() {
		if (isWritingEffect) {
			isWritingEffect = false;
		} else {
			onEndTalk();
		}
	}
	
	void Start() {
		textSkip.text = TextData.getClientText(332);
	}
	
	void OnEnable() {
		if (needPlayWritingEffect) {
			needPlayWritingEffect = false;
			StartCoroutine(PlayWritingEffect());
		}
		if (showingSliderArrow) {
			StartCoroutine(ShowArrowSlider());
		}
	}
	
	void OnDisable() {
		if (isWritingEffect) {
			// Disabling stops the coroutine mid-message. The flag makes OnEnable restart typing
			// from the beginning.
			needPlayWritingEffect = true;
		}
	}
}
