/*
 * Runs a five-question, two-choice quiz dialog. Setup plays the show animation and opens the intro
 * panel. DoTest then draws the questions and calls ShowNextQuestion, which checks the current
 * choice before moving on. A wrong or empty choice switches to the retry panel, and finishing
 * every question shows the result panel. SubmitCancel and SubmitPassed report the outcome and a
 * code to the callback given to Setup. Awake must run before Setup, because it fetches the
 * DialogAnim that Setup uses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TutorialTestUI : UIController
{
	public TextMeshProUGUI title;
	public GameObject objGroupIntro;
	public GameObject objGroupCancel;
	public GameObject objGroupTest;
	public TextMeshProUGUI question;
	public TextMeshProUGUI answer1;
	public TextMeshProUGUI answer2;
	public Toggle toggleAnswer1;
	public Toggle toggleAnswer2;
	public GameObject objGroupResult;
	public GameObject objGroupRetry;

	private List<int> listQuestions;
	private List<bool> listAnswer;	// true if answer1 is correct
	private int currentQuestionIdx;

	private Action<bool, int> _onSubmitResult;
	private DialogAnim dialogAnim;
	private bool isUserCanceledQuestion;

	public void Setup(System.Action<bool, int> onSubmit, System.Action onClose)
	{
		dialogAnim.PlayShow(onClose);
		_onSubmitResult = onSubmit;
		ShowIntro();
	}

	public void Close()
	{
		dialogAnim.Close();
	}

	public void ShowIntro()
	{
		title.text = TextData.getClientText(283);
		objGroupIntro.SetActive(true);
		objGroupCancel.SetActive(false);
		objGroupTest.SetActive(false);
		objGroupResult.SetActive(false);
		objGroupRetry.SetActive(false);
	}

	public void ShowCancel()
	{
		title.text = TextData.getClientText(284);
		objGroupIntro.SetActive(false);
		objGroupCancel.SetActive(true);
		objGroupTest.SetActive(false);
		objGroupResult.SetActive(false);
		objGroupRetry.SetActive(false);
	}

	public void ShowResult()
	{
		title.text = TextData.getClientText(285);
		objGroupIntro.SetActive(false);
		objGroupCancel.SetActive(false);
		objGroupTest.SetActive(false);
		objGroupResult.SetActive(true);
		objGroupRetry.SetActive(false);
	}

	public void ShowFailed()
	{
		objGroupIntro.SetActive(false);
		objGroupCancel.SetActive(false);
		objGroupTest.SetActive(false);
		objGroupResult.SetActive(false);
		objGroupRetry.SetActive(true);
	}

	public void ShowNextQuestion()
	{
		// This fails when nothing is selected, or when the state of toggle 1 doesn't match whether
		// answer 1 is the correct one.
		if (currentQuestionIdx >= 0 && 
			((!toggleAnswer1.isOn && !toggleAnswer2.isOn)
			|| toggleAnswer1.isOn != listAnswer[currentQuestionIdx]))
		{
			isUserCanceledQuestion = true;
			ShowFailed();
			return;
		}

		// For example, after the fifth correct answer the index goes from 4 to 5, which equals
		// Count, so the result panel is shown.
		currentQuestionIdx++;
		if (currentQuestionIdx == listQuestions.Count)
		{
			ShowResult();
			return;
		}

		title.text = string.Format(TextData.getClientText(286), currentQuestionIdx + 1);
		TutorialTestInfo info = TutorialTestInfo.mapInfo[listQuestions[currentQuestionIdx]];

		question.text = info.Question;
		// When listAnswer is true, the correct text goes in the first slot; otherwise it goes in
		// the second.
		answer1.text = listAnswer[currentQuestionIdx] ? info.TrueAnswer : info.FalseAnswer;
		answer2.text = listAnswer[currentQuestionIdx] ? info.FalseAnswer : info.TrueAnswer;
		// Both toggles are cleared so a choice must be made again, since an empty choice fails the
		// next check.
		toggleAnswer1.isOn = toggleAnswer2.isOn = false;
	}

	public void DoTest()
	{
		objGroupIntro.SetActive(false);
		objGroupCancel.SetActive(false);
		objGroupTest.SetActive(true);
		objGroupResult.SetActive(false);
		objGroupRetry.SetActive(false);
		InitQuestData();

		ShowNextQuestion();
	}

	public void SubmitCancel()
	{
		// This sends 8 once an answer has failed in this instance and 10 otherwise, because the
		// flag is set only on failure and never cleared.
		_onSubmitResult(false, isUserCanceledQuestion ? 8 : 10);
	}

	public void SubmitPassed()
	{
		_onSubmitResult(true, 7);
	}

	private void InitQuestData()
	{
		// Starting at -1 lets the first ShowNextQuestion call advance to index 0 without checking
		// any answer.
		currentQuestionIdx = -1;
		listQuestions = new List<int>();
		listAnswer = new List<bool>();
		
		// Questions are drawn without replacement from a copy of the keys, so the five are
		// distinct, and mapInfo needs at least five entries.
		List<int> listUnselected = new List<int>(TutorialTestInfo.mapInfo.Keys);
		for (int i = 0; i < 5; ++ i)
		{
			int idx = UnityEngine.Random.Range(0, listUnselected.Count);
			listQuestions.Add(listUnselected[idx]);
			listUnselected.RemoveAt(idx);

			// An even draw from 0..99 puts the correct answer first, which gives even odds.
			listAnswer.Add(UnityEngine.Random.Range(0, 100) % 2 == 0 ? true : false);
		}
	}

	void Awake()
	{
		dialogAnim = GetComponent<DialogAnim>();
	}
}
