/*
 * Shows a role's name and hero image with Play and Back actions. Play hands control to the
 * caller's callback, and Back closes the dialog through DialogAnim, which received the caller's
 * onBack in ShowRole.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RoleLoadUI : UIController
{
    public TextMeshProUGUI roleName;
    public RawImage roleImage;

    Action _onPlay;
    DialogAnim dialogAnim;

    public void ShowRole(string name, int kingId, Action onPlay, Action onBack)
    {
        roleName.text = name;
        // The image comes from the hero icon for kingId.
        roleImage.texture = UIHelper.GetHeroIcon(kingId);
        _onPlay = onPlay;

        // Shows the dialog at once instead of playing the show animation used by the other
        // dialogs.
        dialogAnim.ShowInstantlyAndHideNoAnim(onBack);
    }

    public void Play()
    {
        _onPlay.Invoke();
    }

    public void Back()
    {
        dialogAnim.Close();
    }

    #region MonoBehaviour Lifecycle
    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
    #endregion
}
