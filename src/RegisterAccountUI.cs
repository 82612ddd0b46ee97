/*
 * Shows either the email sign-up form or a registered panel, checks the form, and passes the
 * account and password to the caller's callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Utility;

public class RegisterAccountUI : UIController {
	public const int MAX_LENGTH_EMAIL = 32;
	public const int MAX_LENGTH_PASS = 15;
	public const int MIN_LENGTH = 5;

    public TextMeshProUGUI turnReward;
    public GameObject objGroupSignUp, objRegistered;
	public InputWSAWrapper createAcc, createPass, createPass2;

    DialogAnim dialogAnim;
    Action<string, string> _onCreate;

    public void Show(Action<string, string> onCreate, Action onClose)	{
        dialogAnim.PlayShow(onClose);
        _onCreate = onCreate;
        GameModel gModel = GameFlow.Instance.ClientModel.GameModel;

        objGroupSignUp.SetActive(!gModel.HasEmail);
        objRegistered.SetActive(gModel.HasEmail);
    }

	public void Close() {
        dialogAnim.Close();
	}

	/// <summary>
	/// With no email yet, three checks run in order: empty account, empty password, then passwords
	/// that differ. Each failed check shows its message and stops. When an email is already set,
	/// the checks are skipped and the current inputs are passed on.
	/// </summary>
	public void CreateAccount() {
        if (!GameFlow.Instance.ClientModel.GameModel.HasEmail) {
            if (string.IsNullOrEmpty(createAcc.InputText)) {
                GameUI.Instance.ShowMessage(TextData.getClientText(63),
                    TextData.getClientText(149));
                return;
            }
            if (string.IsNullOrEmpty(createPass.InputText)) {
                GameUI.Instance.ShowMessage(TextData.getClientText(63),
                    TextData.getClientText(150));
                return;
            }
            if (createPass.InputText != createPass2.InputText) {
                GameUI.Instance.ShowMessage(TextData.getClientText(63),
                    TextData.getClientText(68));
                return;
            }
        }
        _onCreate(createAcc.InputText, createPass.InputText);
	}

    void Awake () {
        dialogAnim = GetComponent<DialogAnim>();
        // The reward label shows the third value of the first row of gift entry 2.
        CommomGiftInfo cgInfo = CommomGiftInfo.mapInfo[2];
        turnReward.text = cgInfo.Gift[0][2].ToString() ;
    }
}
