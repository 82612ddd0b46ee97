using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Confirmation dialog for unlocking an extra seal row, showing that row's gold cost.
/// </summary>
public class SealUnlockExtraUI : UIController
{
    public TMPro.TextMeshProUGUI costGold;

    private DialogAnim dialogAnim;

    System.Action _onConfirm;

    /// <summary>
    /// The row must have an entry in SealExtraRowInfo; the balance is only displayed, and the
    /// callback does the unlock.
    /// </summary>
    public void Show(int row, System.Action onConfirm, System.Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        this._onConfirm = onConfirm;

        SealExtraRowInfo info = SealExtraRowInfo.mapInfo[row];
        long gold = GameFlow.Instance.ClientModel.RealGold();
        UIHelper.SetCost(info.NeedGoldToOpen, gold, costGold);
    }

    public void Confirm()
    {
        _onConfirm();
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
}
