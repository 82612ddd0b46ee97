/*
 * Shows a confirmation naming a hero and listing four of its current states, then runs the
 * caller's action on Confirm. The four are properties, title, function with castle, and defense.
 * Text 518 fills any of them that is absent.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class HeroRemovePropertiesUI : UIController
{
    public TextMeshProUGUI textConfirm;
    public TextMeshProUGUI textProperties;

    HeroModel _hero;
    System.Action _onConfirm;
    DialogAnim dialogAnim;

    public void Show(HeroModel hero, System.Action onConfirm, System.Action onClose)
    {
        _hero = hero;
        _onConfirm = onConfirm;
        dialogAnim.PlayShow(onClose);

        textConfirm.text = TextData.getClientText(515, UIHelper.HeroName(hero.HeroInfo));
        // Properties and defense show text 517 when present. Title shows its name when above 0,
        // and function shows its name plus the upper-case castle name when FuncId is above 0.
        textProperties.text = TextData.getClientText(516, 
            !hero.IsNoProperties() ? TextData.getClientText(517) : TextData.getClientText(518),
            hero.Title <= 0 ? TextData.getClientText(518) : GeneralTitleInfo.mapInfo[hero.Title].Name,
            hero.Func.FuncId <= 0 ? TextData.getClientText(518) : string.Format("{0} ({1})", hero.FuncInfo.Name, CastleInfo.mapInfo[hero.Func.CastleId].Name.ToUpper()),
            !GameFlow.Instance.ClientModel.IsHeroInDefense(hero.Id) ? TextData.getClientText(518) : TextData.getClientText(517));
    }

    public void Confirm()
    {
        // A hero holding the HAO_KIET title gets a message instead, and onConfirm is not called.
        if (_hero.Title > 0 && _hero.Title == (int)GeneralTitleInfo.Type.HAO_KIET)
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(63), 
                TextData.getClientText(519), TMPro.TextAlignmentOptions.TopLeft, 650, null);
            return;
        }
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
