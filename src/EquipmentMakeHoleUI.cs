/*
 * Confirmation dialog for opening a gem slot on equipment. It shows how much of item 7 the chosen
 * slot needs compared with the count supplied by the caller, and Confirm only runs the caller's
 * callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EquipmentMakeHoleUI : UIController
{
    private DialogAnim dialogAnim;

    public Image materialIcon;
    public TextMeshProUGUI numMaterials;

    private Action _onConfirm;

    void Awake()
    {
        this.dialogAnim = base.GetComponent<DialogAnim>();
        materialIcon.sprite = UIHelper.GetItemIcon(7);
    }

    public void ShowMakeSlot(int slotId, int count, Action onClose, Action onConfirm)
    {
        this.dialogAnim.PlayShow(onClose);
        _onConfirm = onConfirm;
        GemSocketInfo info = GemSocketInfo.mapInfo[slotId];
        // The requirement comes from the slot's GemSocketInfo row, while the owned count is passed
        // in rather than read from the inventory.
        UIHelper.SetRequireMaterialCount(numMaterials, info.NeedDui, count);
    }

    public void Close()
    {
        this.dialogAnim.Close();
    }

    public void Confirm()
    {
        _onConfirm();
    }
}
