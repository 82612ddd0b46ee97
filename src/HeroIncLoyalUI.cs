/*
 * Shows a two-option dialog priced in cash and gold, and forwards each confirm button to the
 * callback stored by the latest Show call.
 */
using UnityEngine;
using TMPro;

public class HeroIncLoyalUI : UIController
{
    public TextMeshProUGUI costCash;
    public TextMeshProUGUI costFood;
    public GameObject objIncFood;

    System.Action _onCash;
    System.Action _onFood;

    DialogAnim dialogAnim;
    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }

    public void Show(int cash, int gold, System.Action onCash, System.Action onFood, System.Action onClose)
    {
        _onCash = onCash;
        _onFood = onFood;

        dialogAnim.ShowInstantlyAndHideNoAnim(onClose);

        costCash.text = Utility.StringHelper.FormatNumberDecimal(cash);
        UIHelper.SetCost(gold, GameFlow.Instance.ClientModel.RealGold(), costFood);
        // A gold cost of zero or less hides the food option, so Show(500, 0, ...) offers only the
        // cash choice.
        objIncFood.SetActive(gold > 0);
    }

    public void ConfirmCash()
    {
        _onCash();
    }

    public void ConfirmFood()
    {
        _onFood();
    }

    public void Close()
    {
        dialogAnim.Close();
    }
}
