/*
 * Dialog that compares the player's current warlord title with the next one. Show starts the
 * dialog animation with onClose and fills the left panel with the title whose id equals the
 * player's level. Below level 15 it also shows title level+1 and the connecting line; otherwise
 * both are hidden. Awake caches DialogAnim, so Show must come after Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;

public class GeneralTitleDetailUI : UIController
{
    public GeneralTitleDetail fromTitle;
    public GeneralTitleDetail toTitle;
    public GameObject objLine;
    DialogAnim dialogAnim;

    public void Show(Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        var user = GameFlow.Instance.ClientModel.GameModel;
        var fromLevel = user.Level;
        fromTitle.ShowWarlordTitle(fromLevel);
        if (fromLevel < 15)
        {
            objLine.SetActive(true);
            toTitle.gameObject.SetActive(true);
            toTitle.ShowWarlordTitle(fromLevel + 1);
        }
        else
        {
            objLine.SetActive(false);
            toTitle.gameObject.SetActive(false);
        }
    }

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
}
