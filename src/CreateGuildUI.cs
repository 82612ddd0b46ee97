/*
 * Guild creation dialog. It shows the creation price, preselects a random icon from 25, moves a
 * selection marker onto the chosen icon, and validates the typed name before handing the filtered
 * name and the icon index to the caller.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CreateGuildUI : UIController
{

    public TMP_InputField inputName;
    public InputWSA inputWSA;
    public Image[] guildIcons;
    public GameObject selection;
    public TextMeshProUGUI cost;

    Action<string,int> _onCreate;
    int guildType = 0;
    DialogAnim dialogAnim;

    public string InputText
    {
        get { return inputName.text; }
    }

    public void Show(Action<string,int> onCreate, Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        _onCreate = onCreate;
        cost.text = GameFlow.Instance.ClientModel.GetPrice((int)DramaAward.RewardType.GuildSetupCost).ToString();
        // Integer Random.Range excludes the upper bound, giving 0 to 24, the same range Awake
        // fills.
        guildType = UnityEngine.Random.Range(0,25);
        UpdateSelection();
    }

    public void SelectIcon(int index)
    {
        guildType = index;
        UpdateSelection();
    }

    public void Create()
    {
        if (string.IsNullOrEmpty(InputText))
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(125));
            return;
        }
     
        // Length is checked on the raw text before filtering, so the filtered name passed on can
        // be shorter than 3 characters.
        var length = InputText.Length;
        if (length < 3 || length > 15)
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(126));
            return;
        }

        var filtered = UIHelper.FilterCharacters(InputText);
        // The filtered name goes through the same invalid-name check used for role names.
        var isInvalid = GameFlow.Instance.IsInvalidRoleName(filtered);
        if (isInvalid)
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(127));
            return;
        }

        _onCreate(filtered, guildType);
    }

    private void UpdateSelection()
    {
        // The marker is placed at the icon's world position, so it follows whichever index was
        // last selected.
        selection.transform.position = guildIcons[guildType].transform.position;
    }

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
        // guildIcons must hold at least 25 entries, or this loop throws. Entry i shows guild icon
        // i, matching the index passed to the create callback.
        for (int i = 0; i < 25; i++)
        {
            guildIcons[i].sprite = UIHelper.GetGuildIcon(i);
        }            
    }
}
