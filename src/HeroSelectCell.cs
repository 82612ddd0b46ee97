/*
 * Draws one hero slot. It toggles the empty and info panels, shows the hero detail, the busy
 * marker and the stat picked by sType with its filter icon, and on an empty slot it can show a
 * remove marker instead.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class HeroSelectCell : MonoBehaviour
{
    public HeroDetailCell heroDetail;
    public GameObject objInfo;
    public GameObject objEmpty;
    public Image statType;
    public TextMeshProUGUI statValue;

    public GameObject objBusy;
    public GameObject objRemove;

    public int Index { get; private set; }

    public void ShowHero(int index, HeroModel hero, int sType, bool isBusy, bool removed = false)
    {
        Index = index;

        // objEmpty is optional; when it is absent, objInfo is not toggled either.
        if (objEmpty != null)
        {
            objEmpty.SetActive(hero == null);
            objInfo.SetActive(hero != null);
        }

        if (hero != null)
        {
            heroDetail.ShowHero(hero);

            objBusy.SetActive(isBusy);

            statType.sprite = CaldaRenAssets.GetFilterSprite(sType);
            UIHelper.SetHeroStat(sType, hero, statValue);
        }
        else if (objRemove != null)
        {
            // Only a null hero reaches this line, so the remove marker marks the clear-post slot.
            // With a hero present, the marker keeps its previous state.
            objRemove.SetActive(removed);
        }
    }
}
