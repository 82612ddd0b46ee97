using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// One hero of the summon list: portrait, name, owned mark and selection frame. Index is the
/// hero's position in the tab's list.
/// </summary>
public class SummonHeroSelectCell : MonoBehaviour
{
    public RawImage heroIcon;
    public TextMeshProUGUI heroName;
    public GameObject objOwned;
    public GameObject objSelected;

    public int Index { get; private set; }

    public void Show(int index, HeroInfo heroInfo, bool owned, bool selected)
    {
        Index = index;
        heroIcon.texture = UIHelper.GetHeroIcon(heroInfo.id);
        UIHelper.SetHeroName(heroName, heroInfo);
        objOwned.SetActive(owned);
        ShowSelected(selected);
    }

    public void ShowSelected(bool selected)
    {
        objSelected.SetActive(selected);
    }
}
