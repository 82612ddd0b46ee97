/*
 * Dialog for choosing a hero list filter type and a ready-only flag. Show presets the toggles, and
 * Confirm passes the current choices to the caller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectHeroListFilterUI : UIController {
    public List<Toggle> filterToggles;
    public Toggle toggleReadyHeroesOnly;

    private System.Action<int, bool> _onConfirm;

    private DialogAnim dialogAnim;

    public void Show(int type, bool isReadyHeroesOnly, System.Action<int, bool> onConfirm, System.Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        _onConfirm = onConfirm;
        // type is an index into filterToggles and must be in range.
        filterToggles[type].isOn = true;
        toggleReadyHeroesOnly.isOn = isReadyHeroesOnly;
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    public void Confirm()
    {
        // The checked toggle's index is the filter type. If no toggle is on, FindIndex gives -1.
        int type = filterToggles.FindIndex(toggle => { return toggle.isOn; });
        _onConfirm(type, toggleReadyHeroesOnly.isOn);
    }


    private void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
}
