/*
 * Shows the price of changing a seal's kingdom against the player's cash and hands that price to
 * the caller's callback on confirm. ShowSeal needs the DialogAnim that Awake caches, so it must
 * run after Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class SealChangeKingdomUI : UIController
{
    public Image kingdomIcon;
    public TMPro.TextMeshProUGUI textCost;

    private DialogAnim dialogAnim;

    System.Action<int> _onChangeKingdom;
    Equipment _seal;
    int needCash;

    public void ShowSeal(Equipment seal, System.Action<int> onChangeKingdom, System.Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        this._seal = seal;
        this._onChangeKingdom = onChangeKingdom;
        Refresh();
    }

    public void Refresh()
    {
        kingdomIcon.sprite = UIHelper.GetKingdomIcon(_seal.SealKingdom);
        ClientModel ClientData = GameFlow.Instance.ClientModel;
        needCash = ClientData.GetPrice(ShopItemType.ChangeKingdomSeal);
        UIHelper.SetCost(needCash, ClientData.GameModel.Cash, textCost);
    }

    public void ConfirmChange()
    {
        // Passes the price cached by the last Refresh; this dialog does not close itself here.
        _onChangeKingdom(needCash);
    }

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
}
