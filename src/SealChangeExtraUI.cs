/*
 * Dialog for rerolling a seal's extra attributes. It shows up to three attributes, each with a
 * lock toggle, and computes the cash cost from the last open extra row plus a fee for each locked
 * attribute. The confirm button is hidden when every existing attribute is locked, and Confirm
 * passes the cost and the three lock states to the caller.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SealChangeExtraUI : UIController
{
    public EquipmentCellUI cellSeal;
    public GameObject[] subAttributes;//3
    public Toggle[] toggles;//3
    public GameObject[] objLocks;

    public TextMeshProUGUI costCash;
    public GameObject objBtnConfirm;

    DialogAnim dialogAnim;
    Action<int, bool, bool, bool> _onConfirm;
    Equipment _equipment;

    int _numCash;

    public void Show(Equipment equipment, Action<int, bool, bool, bool> onConfirm, Action onClose)
    {
        dialogAnim.PlayShow(onClose);

        _onConfirm = onConfirm;
        _equipment = equipment;

        Refresh();
    }

    public void Confirm()
    {
        // Passes the cost computed by the most recent RefreshCash together with each toggle's lock
        // state.
        _onConfirm.Invoke(_numCash, toggles[0].isOn, toggles[1].isOn, toggles[2].isOn);
    }

    public void Refresh()
    {
        cellSeal.ShowSealOverview(_equipment);

        // Each slot is hidden when its extra id is 0 or less.
        ShowExtraAttribute(0, 3, _equipment.SealExtra1Id, _equipment.SealExtra1Value);
        ShowExtraAttribute(1, 4, _equipment.SealExtra2Id, _equipment.SealExtra2Value);
        ShowExtraAttribute(2, 5, _equipment.SealExtra3Id, _equipment.SealExtra3Value);

        RefreshCash();
    }

    public void OnToggleValueChanged(int idx)
    {
        objLocks[idx].SetActive(toggles[idx].isOn);

        // empty means every attribute that exists is locked. For example, with extras 2 and 3
        // present, it is true only when all three toggles are on, and then there is nothing left
        // to reroll.
        bool empty = false;
        if (_equipment.SealExtra2Id <= 0)
        {
            empty = toggles[0].isOn;
        }
        else if (_equipment.SealExtra2Id > 0 && _equipment.SealExtra3Id <= 0)
        {
            empty = toggles[0].isOn && toggles[1].isOn;
        }
        else if (_equipment.SealExtra2Id > 0 && _equipment.SealExtra3Id > 0)
        {
            empty = toggles[0].isOn && toggles[1].isOn && toggles[2].isOn;
        }

        objBtnConfirm.SetActive(!empty);

        RefreshCash();
    }

    void RefreshCash()
    {
        // The base reroll price comes from the row of the last opened extra attribute.
        int sealExtraRowId = _equipment.GetLastOpenExtraId();
        SealExtraRowInfo info = SealExtraRowInfo.mapInfo[sealExtraRowId];
        _numCash = info.NeedCashToChange;

        int feeForUnlock = 0;
        for (int i = 0; i < 3; i++)
        {
            if (toggles[i].isOn)
            {
                // The first locked attribute costs the UNLOCK_SUB_1 price and each later one costs
                // the UNLOCK_SUB_2 price, so two locks cost SUB_1 plus SUB_2.
                feeForUnlock += GameFlow.Instance.ClientModel.GetPrice(feeForUnlock == 0 ? PurchaseItems.UNLOCK_SUB_1 : PurchaseItems.UNLOCK_SUB_2);
            }
        }

        _numCash += feeForUnlock;

        long cash = GameFlow.Instance.ClientModel.GameModel.Cash;
        // The total is shown against the player's current cash.
        UIHelper.SetCost(_numCash, cash, costCash);
    }

    void ShowExtraAttribute(int attIdx, int qualityUnlocked, int extraId, int extraValue)
    {
        Transform tfm = subAttributes[attIdx].transform;
        tfm.gameObject.SetActive(extraId > 0);

        if (extraId > 0)
        {
            // Child 0 of the attribute row holds the name and child 1 holds the value.
            TextMeshProUGUI text = tfm.GetChild(0).GetComponent<TextMeshProUGUI>();//name
            TextMeshProUGUI value = tfm.GetChild(1).GetComponent<TextMeshProUGUI>();

            UIHelper.SetExtraEffectInfo(text, value, extraId, extraValue);
        }
    }

    #region MonoBehaviour Lifecycle
    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
    #endregion
}
