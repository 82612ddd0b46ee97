/*
 * Drives a role-creation screen where the player pans a background map between kingdom markers,
 * sees the chosen kingdom and its leader's stats, types a role name and confirms. OnUIStart
 * computes the pan limits, fills the kingdom id list and jumps to a random kingdom. Next, Prev and
 * SelectKingdom start AnimFocusCastle, which slides the background and then calls RefreshKingdom
 * to update the labels. The isPlayingFocus flag blocks new moves until the current slide ends.
 * Confirm checks the name and hands it, with the selected kingdom id, to the callback given to
 * Show.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Utility;

public class CreateRoleUI : UIController
{
    public Image kingdomIcon;
    public TextMeshProUGUI kingdomName;
    public TextMeshProUGUI kingdomDescription;
    public TextMeshProUGUI kingdomBonus;
    public TextMeshProUGUI leaderName;
    public RawImage leaderImage;
    public TextMeshProUGUI str;
    public TextMeshProUGUI intel;
    public TextMeshProUGUI agi;
    public TextMeshProUGUI soldier;

    public TMP_InputField inputRoleId;
    public InputWSA inputRoleIdWSA;
    public Text inputUTF8;

    public List<RectTransform> kingdomUnits;
    public RectTransform viewPort;
    public RectTransform backgroundWorld;

    /// <summary>
    /// Set by Show and called by Confirm with the typed name and the id at kingdomIds[kingdomIdx].
    /// </summary>
    private Action<string, int> _onCreateRole;

    /// <summary>
    /// Index shared by kingdomIds and kingdomUnits, so both lists must line up entry for entry; it
    /// is 0 before the first focus.
    /// </summary>
    private int kingdomIdx;
    private List<int> kingdomIds;
    /// <summary>
    /// Half the extra width and height of backgroundWorld over viewPort, computed in OnUIStart; pan
    /// targets are clamped to plus or minus these.
    /// </summary>
    private float contentMarginX;
    private float contentMarginY;

    /// <summary>
    /// True while AnimFocusCastle runs; Next, Prev and SelectKingdom return early while it is set.
    /// </summary>
    private bool isPlayingFocus;

    private DialogAnim dialogAnim;// para hiệu ứng xuất hiện và ẩn ui

    public string InputRoleText
    {
        get
        {
            return inputRoleId.text;
        }
    }

    public void Show(Action<string, int> onCreateRole,  Action onClose)
    {
        _onCreateRole = onCreateRole;
        // Opens the dialog at once and flags it so the next Close skips the hide animation.
        dialogAnim.ShowInstantlyAndHideNoAnim(onClose);  
        GameFlow.Instance.ClearSettings();
        GameFlow.Instance.PlaySoundBattle();
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    public void Next()
    {
        if (isPlayingFocus) return;
        // Wraps past the end, e.g. with five kingdoms index 4 goes to 5 and becomes 0.
        int idx = kingdomIdx + 1;
        if (idx == kingdomIds.Count) idx = 0;
        StartCoroutine(AnimFocusCastle(idx));
    }

    public void Prev()
    {
        if (isPlayingFocus) return;
        // Wraps below zero, e.g. index 0 becomes -1 and then Count - 1, which is 4 with five
        // kingdoms.
        int idx = kingdomIdx - 1;
        if (idx == -1) idx = kingdomIds.Count - 1;
        StartCoroutine(AnimFocusCastle(idx));
    }

    public void SelectKingdom(int idx)
    {
        if (isPlayingFocus) return;
        // idx must be a valid index into both kingdomUnits and kingdomIds.
        StartCoroutine(AnimFocusCastle(idx));
    }

    public void Confirm()
    {
        // An empty name shows client texts 63 and 128 and stops; a name rejected by
        // IsInvalidRoleName shows 63 and 130. Only a name passing both reaches the callback.
        if (string.IsNullOrEmpty(InputRoleText))
        {
            GameUI.Instance.ShowMessage(
                TextData.getClientText(63),
                TextData.getClientText(128),
                null
            );
            return;
        }

        string name = InputRoleText;
        bool invalid = GameFlow.Instance.IsInvalidRoleName(name);
        if (invalid)
        {
            GameUI.Instance.ShowMessage(
                TextData.getClientText(63),
                TextData.getClientText(130),
                null
            );
            return;
        }

        _onCreateRole.Invoke(name, kingdomIds[kingdomIdx]);
    }

    private void RefreshKingdom(int idx)
    {
        // Hides the second child of the old unit and shows it on the new one; this must run before
        // kingdomIdx is overwritten.
        kingdomUnits[kingdomIdx].GetChild(1).gameObject.SetActive(false);
        kingdomUnits[idx].GetChild(1).gameObject.SetActive(true);

        kingdomIdx = idx;
        int kingdomId = kingdomIds[kingdomIdx];
        KingdomInfo kingdom = KingdomInfo.mapInfo[kingdomId];

        kingdomName.text = kingdom.Name;
        kingdomDescription.text = kingdom.Intro;
        kingdomBonus.text = kingdom.BonusDescription;
        kingdomIcon.sprite = UIHelper.GetKingdomIcon(kingdomId);

        // The stats shown are those of the kingdom's leader hero, looked up by kingdom.Leader.
        HeroInfo leader = HeroInfo.mapInfo[kingdom.Leader];
        UIHelper.SetHeroName(leaderName, leader);
        leaderImage.texture = UIHelper.GetHeroIcon(kingdom.Leader);

        str.text = leader.Strength.ToString();
        intel.text = leader.Intelligence.ToString();
        agi.text = leader.Agility.ToString();
        soldier.text = leader.Soldiers.ToString();
    }

    private IEnumerator AnimFocusCastle(int idx)
    {
        isPlayingFocus = true;
        RectTransform rect = kingdomUnits[idx];

        // The pan target is the negated anchored position of the unit, clamped to the margins;
        // e.g. with margin 360, a unit at x -500 gives 500, clamped to 360.
        float x = -rect.anchoredPosition.x;
        float y = -rect.anchoredPosition.y;
        x = Mathf.Clamp(x, -contentMarginX, contentMarginX);
        y = Mathf.Clamp(y, -contentMarginY, contentMarginY);
        Vector2 dir = new Vector2(x - backgroundWorld.anchoredPosition.x, y - backgroundWorld.anchoredPosition.y);

        // Duration grows with distance at 300 units per second and is held between 1 and 1.5 s:
        // 150 units gives 0.5 and becomes 1, while 600 units gives 2 and becomes 1.5.
        float t = (dir.magnitude) / 300f;
        t = Mathf.Clamp(t, 1f, 1.5f);
        ActionEaseInverval action = new ActionEaseInverval();
        action.duration = t;
        action.tweenType = TweenFunc.TweenType.Cubic_EaseInOut;

        Vector2 pos = backgroundWorld.anchoredPosition;
        Vector2 des = Vector2.zero;
        while (!action.IsFinished)
        {
            // Each frame, the Step result scales the full offset dir from the start position,
            // eased in and out.
            float dt = action.Step(Time.deltaTime);
            des.x = pos.x + dt * dir.x;
            des.y = pos.y + dt * dir.y;
            backgroundWorld.anchoredPosition = des;
            yield return null;
        }

        // Snaps to the exact clamped target once the tween ends; RefreshKingdom runs only after
        // this, so the labels change when the move finishes.
        des.x = x;
        des.y = y;
        backgroundWorld.anchoredPosition = des;

        RefreshKingdom(idx);

        isPlayingFocus = false;
    }

    private void FocusCastle(int idx)
    {
        // Uses the same clamped target as AnimFocusCastle but applies it at once, with no tween
        // and no isPlayingFocus guard; it is used for the first kingdom shown.
        RectTransform rect = kingdomUnits[idx];
        float x = -rect.anchoredPosition.x;
        float y = -rect.anchoredPosition.y;
        x = Mathf.Clamp(x, -contentMarginX, contentMarginX);
        y = Mathf.Clamp(y, -contentMarginY, contentMarginY);
        backgroundWorld.anchoredPosition = new Vector2(x, y);
        RefreshKingdom(idx);
    }

    public override void OnUIStart()
    {
        // for moving camera focus kingdom
        contentMarginX = 0.5f * (backgroundWorld.rect.width - viewPort.rect.width);
        contentMarginY = 0.5f * (backgroundWorld.rect.height - viewPort.rect.height);

        // Kingdom ids 1 to 5 in display order; each list position must match the unit's position
        // in kingdomUnits.
        kingdomIds = new List<int>();
        kingdomIds.Add(1);
        kingdomIds.Add(2);
        kingdomIds.Add(3);
        kingdomIds.Add(4);
        kingdomIds.Add(5);

        // Random.Range with ints excludes the upper bound, so the start index is 0 to 4; this runs
        // after the margins are set because FocusCastle clamps against them.
        FocusCastle(UnityEngine.Random.Range(0, kingdomIds.Count));
    }

    public override void OnUIRefresh()
    {
        // Mirrors the input field's text into the plain Text component inputUTF8 on each refresh.
        inputUTF8.text = inputRoleId.text;
    }


    private void Awake()
    {
        // Show and Close both rely on this DialogAnim on the same object.
        dialogAnim = GetComponent<DialogAnim>();
    }
}
