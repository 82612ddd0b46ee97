/*
 * Base for parts of the hero assignment dialog. Awake registers with the BuildingAssingHeroUI on
 * the same object, and subclasses redraw through Refresh when the dialog starts and when a refresh
 * finds a different selected hero.
 */
using UnityEngine;
using UnityEngine.UI;


public class BuildingAssignHeroBase : MonoBehaviour, IActiveUIListener, IRefreshUIListener {
    protected BuildingAssingHeroUI assignUI;
    protected HeroModel afterHero; // new staff will assign after hero

    private void Awake()
    {
        assignUI = GetComponent<BuildingAssingHeroUI>();
        assignUI.RegisterActiveListener(this);
        assignUI.RegisterRefreshListener(this);
    }

    public void OnStartUI(UIController controller)
    {
        Refresh();
    }

    public void OnActiveUI(UIController controller)
    {
    }

    public void OnDeactiveUI(UIController controller)
    {
    }

    public void OnRemoveUI(UIController controller)
    {
    }

    public void OnRefreshUI(UIController controller)
    {
        // Redraws only when the dialog's selection differs from afterHero; this class never
        // assigns afterHero itself.
        if (assignUI.AfterHero != afterHero)
        {
            Refresh();
        }
    }

    protected virtual void Refresh()
    {
    }
}
