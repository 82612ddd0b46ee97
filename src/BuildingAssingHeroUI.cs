/*
 * Dialog for choosing the hero who staffs a building's function. ShowHero finds the function tied
 * to the building, records the current staff as BeforeHero and opens the filtered hero list with
 * that hero selected. Selecting a cell updates the detail panel and calls the RefreshHeroAssigned
 * hook. Confirm passes the selected hero id, or 0 for none, together with the function id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class BuildingAssingHeroUI : UIController, HeroSelectListDelegate
{
    public TMPro.TextMeshProUGUI funcName;
    public HeroAssignDetail heroExecute;
    public HeroSelectList heroSelectList;

    DialogAnim dialogAnim;
    Action<int, int> _onConfirm;
    int currentSelectedIdx;
    int buildingFuncId;

    public BuildingModel BuildingData { get; private set; }

    public HeroModel BeforeHero { get; private set; }

    public HeroModel AfterHero
    {
        get
        {
            // Read from the list each time, so it always reflects the current selection.
            return heroSelectList.GetHero(currentSelectedIdx);
        }
    }

    public void ShowHero(List<HeroModel> heroes, BuildingModel building, Action<int, int> onConfirm, Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        _onConfirm = onConfirm;

        List<FuncInfo> listFunctions = new List<FuncInfo>(FuncInfo.mapInfo.Values);
        // Takes the first function whose building matches this building's id.
        FuncInfo info = listFunctions.Find(item => item.Building == building.Id);

        funcName.text = info.Name;
        buildingFuncId = info.id;
        BuildingData = building;

        int beforeIndex = -1;
        BeforeHero = null;
        if (BuildingData.Staff > 0)
        {
            beforeIndex = heroes.FindIndex(item => item.Id == BuildingData.Staff);
            BeforeHero = heroes[beforeIndex];
        }

        heroSelectList.selectDelegate = this;
        heroSelectList.Show(heroes, FilterOfBuilding(BuildingData.Id), GameFlow.Instance.SelectShowHeroBusy, true);
        ShowAssignHero(heroSelectList.FindHero(BeforeHero));
    }

    /// <summary>
    /// Maps a building type to a hero list filter; for example, type 9 gives 6, type 1 gives 3, and
    /// any unlisted type gives 0.
    /// </summary>
    public static int FilterOfBuilding(int buildingType)
    {
        switch (buildingType)
        {
            case 1:
                return 3;
            case 5:
            case 6:
            case 8:
            case 10:
            case 11:
            case 12:
            case 13:
            case 14:
                return 5;
            case 2:
            case 3:
            case 4:
            case 7:
                return 4;
            case 9:
                return 6;
            default:
                return 0;
        }
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    #region HeroSelectListDelegate

    public void SelectHeroCell(HeroSelectCell selectCell)
    {
        ShowAssignHero(selectCell.Index);
    }

    public bool IsHeroBusy(HeroModel hero)
    {
        // A hero assigned to any function counts as busy, except this building's current staff,
        // who stays selectable.
        return hero != null && hero.Func.FuncId > 0 && hero.Id != BuildingData.Staff;
    }
    #endregion

    public void Confirm()
    {
        _onConfirm(AfterHero == null ? 0 : AfterHero.Id, buildingFuncId);
    }

    protected virtual void RefreshHeroAssigned()
    {
    }

    private void ShowAssignHero(int index)
    {
        currentSelectedIdx = index;
        HeroModel hero = heroSelectList.GetHero(currentSelectedIdx);
        heroExecute.ShowHero(hero);
        // Proficiency is shown only for the current staff; any other hero, or none, shows 0.
        heroExecute.SetProficiency(hero != BeforeHero || hero == null ? 0 : hero.Func.Proficiency);
        RefreshHeroAssigned();
    }

    private void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
        // The hero list receives this dialog's activation callbacks.
        RegisterActiveListener(heroSelectList);
    }
}
