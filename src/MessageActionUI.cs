/*
 * Dialog with a title, a message, several action buttons and a cancel button. Callers call Show
 * first, then may set button captions and pick red or orange sprite sets. Each button's OnAction
 * index is passed, together with this dialog, to the onAction callback, which can close the dialog
 * through Cancel. onCancel is handed to DialogAnim when the dialog is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class MessageActionUI : UIController
{
	DialogAnim dialogAnim;
	
	Action<MessageActionUI, int> _onAction;

	public TextMeshProUGUI textTitle;
	public TextMeshProUGUI textMessage;
    public TextMeshProUGUI[] nameActions;
    public TextMeshProUGUI nameCancel;
    /// <summary>
    /// Each sprite array is read as normal, pressed and disabled at indices 0, 1 and 2, so it needs
    /// at least three entries.
    /// </summary>
    public Sprite[] sprBtnRed;
    public Sprite[] sprBtnOrange;
    public Button[] btnActions;
    public Button btnCancel;

	public enum ButtonType{
		ButtonRed,
		ButtonOrange
	}
	
	public void Show(string title, string message, Action<MessageActionUI, int> onAction, Action onCancel)
	{
		textTitle.text = title.ToUpper();
		textMessage.text = message;
		_onAction = onAction;
		dialogAnim.ShowInstantlyAndHideNoAnim(onCancel);
	}

	public void SetNameActions(params string[] names){
		// Captions map to buttons by position, and names must not outnumber nameActions.
		for(int a = 0; a < names.Length; a++){
			nameActions[a].text = names[a].ToUpper();
		}
	}

	public void SetNameCancel(string name)
	{
		nameCancel.text = name;
	}

    public void SetTypeActions(params ButtonType[] types) {
        for(int a = 0; a < types.Length; a++){
            SpriteState sprState = btnActions[a].spriteState;
            Sprite[] sprs = GetButtonSprite(types[a]);
            Sprite normalSpr = sprs[0];
            btnActions[a].image.sprite = normalSpr;
            // The highlighted state reuses the normal sprite, so hovering shows no change.
            sprState.highlightedSprite = normalSpr;
            sprState.pressedSprite = sprs[1];
            sprState.disabledSprite = sprs[2];
            btnActions[a].spriteState = sprState;
        }
    }

    public void SetTypeCancel(ButtonType type) {
        SpriteState sprState = btnCancel.spriteState;
        Sprite[] sprs = GetButtonSprite(type);
        Sprite normalSpr = sprs[0];
        btnCancel.image.sprite = normalSpr;
        sprState.highlightedSprite = normalSpr;
        sprState.pressedSprite = sprs[1];
        sprState.disabledSprite = sprs[2];
        btnCancel.spriteState = sprState;
    }

	public void SetMessageAlignment(TextAlignmentOptions alignment)
	{
		textMessage.alignment = alignment;
	}

	public void OnAction(int idx)
	{
		_onAction(this, idx);
	}

	public void Cancel()
	{
		dialogAnim.Close();
	}

	void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }

    Sprite[] GetButtonSprite(ButtonType type) {
        switch(type){
            // Any value that isn't listed falls back to the red set.
            default:
            case ButtonType.ButtonRed: return sprBtnRed;
            case ButtonType.ButtonOrange: return sprBtnOrange;
        }
    }
}
