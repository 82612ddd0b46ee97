using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// System menu. Entries 0-5 (log out, change password, Facebook share, reset account, register
/// account, register with Facebook) are handed to the caller by index; the sound switches, the
/// gift code and the rename dialog are handled here.
/// </summary>
public class SystemUI : UIController
{
    public GameObject objNotifyRegisterAccount;
    public GameObject objNotifyRegisterFB;
    public Toggle toggleMusic;
    public Toggle toggleSfx;
    public TMP_InputField inputGiftCode;

    private Action<int> _onSelect;
    private DialogAnim dialogAnim;

    public void Show(Action<int> onSelect, Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        _onSelect = onSelect;
        // Only a real change of isOn reaches the listeners added in Awake.
        toggleMusic.isOn = GameFlow.Instance.MusicOn;
        toggleSfx.isOn = GameFlow.Instance.SfxOn;
        inputGiftCode.text = string.Empty;
        RefreshRewards();
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    public void SelectMenu(int index)
    {
        _onSelect(index);
    }

    /// <summary>
    /// The register entries are marked while their reward is still to be had, that is while no
    /// email or Facebook account is linked.
    /// </summary>
    public void RefreshRewards()
    {
        GameModel gModel = GameFlow.Instance.ClientModel.GameModel;
        objNotifyRegisterAccount.SetActive(!gModel.HasEmail);
        objNotifyRegisterFB.SetActive(!gModel.HasFB);
    }

    public void ApplyGiftCode()
    {
        GameFlow.Instance.NET_ApplyGiftCode(inputGiftCode.text, response =>
        {
            if (response.Success)
            {
                inputGiftCode.text = string.Empty;
                GameUI.Instance.ShowGiftRewards(response.Reward);
            }
        });
    }

    public void ShowChangeName()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ChangeNameUI>("UI/ChangeNameUI", changeNameUI =>
        {
            changeNameUI.Show(roleName =>
            {
                GameFlow.Instance.NET_ChangeRoleName(roleName, success =>
                {
                    if (success)
                        changeNameUI.Close();
                });
            }, () =>
            {
                GameUI.Instance.ReleaseUI(changeNameUI, true);
            });
        });
    }

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
        toggleMusic.onValueChanged.AddListener(GameFlow.Instance.ToggleMusic);
        toggleSfx.onValueChanged.AddListener(GameFlow.Instance.ToggleSfx);
    }
}
