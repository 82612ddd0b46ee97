/*
 * A detail dialog for one ChienPhapInfo entry. Show fills the title, icon, texts and difficulty
 * from the static info tables and keeps the remove and priority callbacks, which the buttons call
 * later. Removing asks for confirmation first; setting priority does not.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;

public class ChienPhapDetailUI : UIController
{
    public TextMeshProUGUI title;
    public Image icon;
    public TextMeshProUGUI description;
    public TextMeshProUGUI difficulty;
    public TextMeshProUGUI activeEffect;
    public TextMeshProUGUI passiveEffect;
    public GameObject objRemove;
    public GameObject objPriority;

    private Action _onRemove;
    private Action _onSetPriority;

    private DialogAnim dialogAnim;

    public void Show(int cpId, int slotIdx, bool full, bool isViewOnly, Action onRemove, Action onPriority, Action onClose)
    {
        _onRemove = onRemove;
        _onSetPriority = onPriority;

        dialogAnim.PlayShow(onClose);

        icon.sprite = UIHelper.GetChienPhapIcon(cpId);

        ChienPhapInfo chienPhapInfo = ChienPhapInfo.mapInfo[cpId];
        // Type 1 uses text 200 as the prefix and any other type uses text 201. The whole title is
        // uppercased.
        title.text = string.Format("{0} - {1}", 
                                   chienPhapInfo.Type != 1 ? TextData.getClientText(201) : TextData.getClientText(200), 
                                   chienPhapInfo.Name).ToUpper();

        description.text = chienPhapInfo.Description;
        activeEffect.text = chienPhapInfo.ActiveEffectDesc;
        passiveEffect.text = chienPhapInfo.PassiveEffectDesc;

        CPDifficultInfo difficultInfo = CPDifficultInfo.mapInfo[chienPhapInfo.Difficult];
        difficulty.text = difficultInfo.Name;

        // Remove appears only when full is true and the view is editable. Priority appears only
        // for a slot index above 0, so slot 0 never shows it.
        objRemove.SetActive(full && !isViewOnly);
        objPriority.SetActive(slotIdx > 0 && !isViewOnly);
    }

    public void Remove()
    {
        GameUI.Instance.ShowMessageAction(TextData.getClientText(88), TextData.getClientText(124), delegate(MessageActionUI msgUI) {

            msgUI.SetNameActions(TextData.getClientText(306));
            msgUI.SetNameCancel(TextData.getClientText(307));

        }, delegate(MessageActionUI actionUI, int idx) {

            // The confirmation closes before the removal callback runs.
            actionUI.Cancel();
            _onRemove();

        });
    }

    public void SetPriority()
    {
        _onSetPriority();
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
