/*
 * Shows an FB login prompt or a registered panel based on HasFB, runs the caller's confirm
 * callback, and shows a reward value read from gift entry 1.
 */
using System;
using UnityEngine;
using TMPro;

public class RegisterFBUI : UIController {	
    public GameObject objLoginFB, objRegistered;
    public TextMeshProUGUI turnReward;


    DialogAnim dialogAnim;
    Action _onConfirm;

    public void Show(Action onConfirm, Action onClose)	{
        dialogAnim.PlayShow(onClose);
        _onConfirm = onConfirm;
        objLoginFB.SetActive(!GameFlow.Instance.ClientModel.GameModel.HasFB);
        objRegistered.SetActive(GameFlow.Instance.ClientModel.GameModel.HasFB);
    }

    public void Confirm() {
        _onConfirm();
    }

	public void Close() {
        dialogAnim.Close();
	}

    void Awake () {
        dialogAnim = GetComponent<DialogAnim>();
        // As in RegisterAccountUI, this is the third value of the first row, here taken from gift
        // entry 1.
        CommomGiftInfo cgInfo = CommomGiftInfo.mapInfo[1];
        turnReward.text = cgInfo.Gift[0][2].ToString() ;
    }
}
