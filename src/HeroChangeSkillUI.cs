/*
 * Runs the skill-change dialog: current skill, change cost and a roll animation. Show fills the
 * icon grid, where slot i shows skill id i+1, and draws the hero's skill. Change passes the cost
 * to the caller's callback. ShowRandomSkill then spins a highlight across the grid to the rolled
 * skill. Refresh derives the cost from inventory and a price lookup, and OnUIRefresh redraws only
 * when the hero's Version differs from the last draw.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;

public class HeroChangeSkillUI : UIController 
{
	public Image skillIcon;
	public TextMeshProUGUI skillName;
	public TextMeshProUGUI skillDescription;
	public GrayscaleButton buttonChange;
	public TextMeshProUGUI costFree;
	public TextMeshProUGUI costCash;
	
	public List<Image> allSkillImages;
	public Transform transSelected;
	public TweenFunc.TweenType tweenType;
		
	int currentSkillId;
	int currentSkillLevel;
	int currentSelectedIdx;
	/// <summary>
	/// Levels beyond the basic skill level; kept fixed during a roll so every previewed skill shows
	/// the same bonus.
	/// </summary>
	int skillBonus;

	System.Action<int> _onChange;
	int cashChange;
	DialogAnim dialogAnim;
	HeroModel _hero;
	int heroVersion;
	public void Show(HeroModel hero, System.Action<int> onChange, System.Action onClose)
	{
		dialogAnim.PlayShow(onClose);
		_onChange = onChange;
		_hero = hero;

		for (int i = 0; i < allSkillImages.Count; ++i)
		{
			allSkillImages[i].sprite = UIHelper.GetSkillIcon(i+1);
		}

		skillBonus = _hero.KyNang.TotalLevel - _hero.KyNang.Level;
		ShowCurrent(_hero.KyNang.Id, _hero.KyNang.Level);
		
		Refresh();
	}

	public void ShowRandomSkill(int skillId)
	{
		StartCoroutine(ShowRandomAnim(skillId));
	}

	public void ShowHelp()
	{
		GameUI.Instance.ShowInfo(TextData.getClientText(59), TextData.getClientText(448));
	}

	public void Change()
	{
		_onChange(cashChange);
	}

	public void ShowAutoChange()
	{
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<AutoChangeHeroSkillUI>("UI/AutoChangeHeroSkillUI", (autoChangeUI)=> {
			autoChangeUI.Show(_hero, ()=>{
				GameUI.Instance.ReleaseUI(autoChangeUI);
			});
		});
	}

	IEnumerator ShowRandomAnim(int skillId)
	{
		buttonChange.SetEnableButton(false);
		transSelected.gameObject.SetActive(true);
		int idx = skillId - 1;
		// Steps to travel: up to the wrap point, one full lap of 46, then idx. From slot 10 to
		// skill 5 (idx 4): 36+46+4 = 86, and (86+10) % 46 = 4 lands on the target once the eased
		// value reaches 1.
		int count = 46 - currentSelectedIdx;
		count += 46;
		count += idx;
		
		ActionEaseInverval action = new ActionEaseInverval
		{
			duration = 3,
			tweenType = tweenType,
		};

		int runningIdx = 0;
		while (!action.IsFinished)
		{
			float val = action.Step(Time.deltaTime);
			// Eased progress over 3 seconds, wrapped into the grid; ShowCurrent skips redraws
			// while the slot is unchanged.
			runningIdx = ((int)Mathf.Lerp(0, count, val) + currentSelectedIdx) % 46;
			transSelected.transform.position = allSkillImages[runningIdx].transform.position;
			ShowCurrent(runningIdx+1, _hero.KyNang.Level);
			yield return null;
		}
		// Kept so the next roll starts from where this one stopped.
		currentSelectedIdx = runningIdx;
		buttonChange.SetEnableButton(true);
		Refresh();
	}

	void Refresh()
	{
		// Holding item 56 makes the change free (cashChange 0); otherwise price 8 becomes the cost
		// Change reports.
		int itemCount = GameFlow.Instance.ClientModel.Inventory.GetItemCount(56);
		costFree.gameObject.SetActive(itemCount > 0);
		costCash.transform.parent.gameObject.SetActive(itemCount == 0);
		if (itemCount > 0)
		{
			costFree.text = string.Format(TextData.getClientText(248), itemCount);
			cashChange = 0;
		}
		else
		{
			int cash = GameFlow.Instance.ClientModel.GetPrice(8);
			costCash.text = Utility.StringHelper.FormatNumberDecimal(cash);
			cashChange = cash;
		}
	}

	void ShowCurrent(int skillId, int levelBasic)
	{
		// Recorded before the early return so OnUIRefresh always compares against the most recent
		// call.
		heroVersion = _hero.Version;
		if (currentSkillId == skillId && currentSkillLevel == levelBasic + skillBonus)
		{
			return;
		}
		currentSkillId = skillId;
		currentSkillLevel = levelBasic + skillBonus;

		skillIcon.sprite = UIHelper.GetSkillIcon(currentSkillId);
		SkillOfHeroInfo skillInfo = SkillOfHeroInfo.mapInfo[currentSkillId];
		// name: e.g : attack (Lv.2)
		if (skillBonus > 0)
		{
			// With a bonus the basic level and a green bonus are shown apart, e.g. Lv.2+1;
			// otherwise currentSkillLevel is just the basic level.
			skillName.text = string.Format("{0} (Lv.{1}<color=#00ff00>+{2}</color>)", skillInfo.Name, levelBasic, skillBonus);
		}
		else
		{
			skillName.text = string.Format("{0} (Lv.{1})", skillInfo.Name, currentSkillLevel);
		}
		skillDescription.text = skillInfo.Description;
	}

	public override void OnUIRefresh()
	{
		if (heroVersion != _hero.Version)
		{
			ShowCurrent(_hero.KyNang.Id, _hero.KyNang.Level);
			Refresh();
		}
	}

	void Awake()
	{
		dialogAnim = GetComponent<DialogAnim>();
	}
}
