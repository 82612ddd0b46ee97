/*
 * Shows a hero's ChienPhap and MuuLuoc tactic slots as icons with labels and passes the id of the
 * chosen tactic to a callback. ShowSelectTactics stores the hero and the callback, which the
 * select methods and GetDefaultTacticsCell read later, so it must run first. Slots whose id is
 * zero or below count as empty: they get tacticsNoneSpr, their label is hidden and selecting them
 * does nothing.
 */
using UnityEngine.UI;
using UnityEngine;
using TMPro;

public class FightingSelectHeroTacticsUI : UIController
{
	public Sprite tacticsNoneSpr;
	public Image[] chienphapImages;
	public Image[] muuluocImages;

	private HeroModel _hero;
	private System.Action<int> _onSelectTatics;

	private DialogAnim dialogAnim;

	public void ShowSelectTactics(HeroModel hero, System.Action<int> onSelectTatics, System.Action onClose)
	{
		this.dialogAnim.PlayShow(onClose);
		this._hero = hero;
		this._onSelectTatics = onSelectTatics;
		// render id chien phap
		SkillOfHeroInfo skill = SkillOfHeroInfo.mapInfo[hero.KyNang.Id];
		// The hero's KyNang skill names one tactic id; a filled slot with that id gets client text
		// 490 added after the tactic's name.
		int bonusID = skill.BonusChienPhap;
		// The loop runs to the hero's list count, so chienphapImages needs at least that many
		// entries.
		for (var i = 0; i < hero.ChienPhap.Count; i++) {
			this.chienphapImages[i].sprite = (hero.ChienPhap[i] <= 0) ? this.tacticsNoneSpr : UIHelper.GetChienPhapIcon(hero.ChienPhap[i]);
			if (hero.ChienPhap[i] > 0) {
				// Slots with a tactic show and set their label text; empty slots hide it.
				TextMeshProUGUI text = this.chienphapImages[i].GetComponentInChildren<TextMeshProUGUI>(true);
				text.gameObject.SetActive(true);
				
				ChienPhapInfo tactics = ChienPhapInfo.mapInfo[hero.ChienPhap[i]];
				// The label is the name plus the optional bonus text, with the description on the
				// next line in smaller tinted italics.
				text.text = string.Format("{0}{1}\n<size=25><i><color=#7195B0FF>{2}</color></i></size>", tactics.Name, 
				(bonusID > 0 && bonusID == hero.ChienPhap[i]) ? TextData.getClientText(490) : string.Empty, 
				tactics.Description);
			} else {
				this.chienphapImages[i].GetComponentInChildren<TextMeshProUGUI>(true).gameObject.SetActive(false);
			}
		}
		// render id muu luoc
		for (var i = 0; i < hero.MuuLuoc.Count; i++) {
			this.muuluocImages[i].sprite = (hero.MuuLuoc[i] <= 0) ? this.tacticsNoneSpr : UIHelper.GetChienPhapIcon(hero.MuuLuoc[i]);
			if (hero.MuuLuoc[i] > 0) {
				TextMeshProUGUI text = this.muuluocImages[i].GetComponentInChildren<TextMeshProUGUI>(true);
				text.gameObject.SetActive(true);

				ChienPhapInfo tactics = ChienPhapInfo.mapInfo[hero.MuuLuoc[i]];
				text.text = string.Format("{0}{1}\n<size=25><i><color=#7195B0FF>{2}</color></i></size>", tactics.Name, 
				(bonusID > 0 && bonusID == hero.MuuLuoc[i]) ? TextData.getClientText(490) : string.Empty, 
				tactics.Description);
			} else {
				this.muuluocImages[i].GetComponentInChildren<TextMeshProUGUI>(true).gameObject.SetActive(false);
			}
		}
	}

	public RectTransform GetDefaultTacticsCell()
	{
		RectTransform rectTransform = null;
		// A tie, for example Strength 50 and Intelligence 50, takes the MuuLuoc-first branch. If
		// neither list has a filled slot, the result is null.
		if (_hero.HeroInfo.Strength > _hero.HeroInfo.Intelligence) {
			// default chien phap
			int idxChienPhap = GetDefaultChienPhapIdx();
			if (idxChienPhap >= 0) {
				rectTransform = chienphapImages[idxChienPhap].rectTransform;
			}
			// neu ko co chien phap thi
			if (idxChienPhap < 0) {
				int idxMuuLuoc = GetDefaultMuuLuocIdx();
				if (idxMuuLuoc >= 0) {
					rectTransform = muuluocImages[idxMuuLuoc].rectTransform;
				}
			}
		} else {
			// default muu luoc
			int idxMuuLuoc = GetDefaultMuuLuocIdx();
			if (idxMuuLuoc >= 0) {
				rectTransform = muuluocImages[idxMuuLuoc].rectTransform;
			}
			// neu ko co muu luoc thi
			if (idxMuuLuoc < 0) {
				int idxChienPhap = GetDefaultChienPhapIdx();
				if (idxChienPhap >= 0) {
					rectTransform = chienphapImages[idxChienPhap].rectTransform;
				}
			}
		}

		return rectTransform;
	}

	public void Close()
	{
		this.dialogAnim.Close();
	}

	public void SelectChienPhap(int idx)
	{
		// neu ko phai tacticsNoneSpr
		if (this._hero.ChienPhap[idx] > 0) {
			// The callback receives the tactic id, not the slot index.
			this._onSelectTatics(this._hero.ChienPhap[idx]);
		}
	}

	public void SelectMuuLuoc(int idx)
	{
		if (this._hero.MuuLuoc[idx] > 0) {
			this._onSelectTatics(this._hero.MuuLuoc[idx]);
		}
	}

	/// <summary>
	/// Returns the index of the first filled ChienPhap slot, or -1 when every slot is empty.
	/// </summary>
	private int GetDefaultChienPhapIdx()
	{
		for (int i = 0; i < _hero.ChienPhap.Count; i++) {
			if (_hero.ChienPhap[i] > 0) {
				return i;
			}
		}
		return -1;
	}

	private int GetDefaultMuuLuocIdx()
	{
		for (int i = 0; i < _hero.MuuLuoc.Count; i++) {
			if (_hero.MuuLuoc[i] > 0) {
				return i;
			}
		}
		return -1;
	}

	#region UIController implementation
	void Awake()
	{
		this.dialogAnim = GetComponent<DialogAnim>();
	}
	#endregion
}
