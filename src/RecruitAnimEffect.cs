/*
 * Plays the recruit animation from its start and forwards ShowResult and EffectEnd to the
 * callbacks stored by the latest Show, which must come first.
 */
#pragma warning disable 618
using System;
using UnityEngine;

public class RecruitAnimEffect : MonoBehaviour
{
	private Action onShowResult;
	private Action onShowEffectEnd;

	private Animator animEffect;

	public void Show(Action onResult, Action onEnd)
	{
		onShowEffectEnd = onEnd;
		onShowResult = onResult;

		gameObject.SetActive(true);
		animEffect.Play("recruit_effect", -1, 0);
	}

	public void ShowResult()
	{
		onShowResult();
	}

	public void EffectEnd()
	{
		onShowEffectEnd();
	}

	private void Awake()
	{
		animEffect = GetComponent<Animator>();
	}
}
