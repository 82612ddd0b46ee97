/*
 * Loops a star image's alpha through fade out, pause and fade in, forever. The first Update starts
 * the coroutine at a random alpha and a random state; OnDisable clears the flag so the next Update
 * starts it again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Utility;

public class SparkleAnim : MonoBehaviour
{
	public float duration;
	public float sleep;
	public Image imageStar;

	/// <summary>
	/// -1 is fading out, 0 is pausing and 1 is fading in.
	/// </summary>
	int animState;
	float _alpha;
	bool isPlaying;

	IEnumerator PlayEffect()
	{
		while(true)
		{
			if (animState == -1)
			{
				var clr = Color.white;
				clr.a = _alpha;
				imageStar.color = clr;
				// Fade time scales with the distance left, so from alpha 0.4 the fade-out takes
				// 0.4 * duration.
				float time = _alpha * duration;
				imageStar.CrossFadeAlpha(0, time, false);
                yield return new WaitForSeconds(time);
				_alpha = 0;
				animState = 0;
			}
			else if (animState == 0)
			{
				yield return new WaitForSeconds(sleep);
				animState = 1;
			}
			else if (animState == 1)
			{
				var clr = Color.white;
				clr.a = _alpha;
				imageStar.color = clr;
				float time = (1 - _alpha) * duration;
				imageStar.CrossFadeAlpha(1, time, false);
				yield return new WaitForSeconds(time);
				_alpha = 1;
				animState = -1;
			}
		}
	}

	void Update()
	{
		if (!isPlaying)
		{
			isPlaying = true;
			_alpha = Random.Range(0f, 1f);
			// Random.Range(0, 100) % 3 - 1 gives -1, 0 or 1.
			animState = Random.Range(0, 100) % 3 - 1;

			StartCoroutine(PlayEffect());
		}
	}

	void OnDisable()
	{
		isPlaying = false;
	}
}
