/*
 * Dialog for the player's warlord and the heroes holding general titles. Show opens the dialog and
 * calls Refresh, which draws the warlord card and then every title cell. ChangeWarlord and
 * ChangeHero open a hero list. When a picked hero's server assignment succeeds, the screen redraws
 * and the list closes; on failure the list stays open. A title that has not been researched sends
 * the player to the research screen instead of the hero list. All state is read fresh from
 * GameFlow's ClientModel on each redraw.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using TMPro;

public class GeneralTitleUI : UIController
{
    public HeroDetailCell heroDetailCell;
    public List<GeneralTitleCell> titleCells;
    DialogAnim dialogAnim;

    /// <summary>
    /// Refresh runs right after the dialog is shown, so the content is current the first time it
    /// appears.
    /// </summary>
    public void Show(Action onClose)
    {
        dialogAnim.ShowInstantlyAndHideNoAnim(onClose);
        Refresh();
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    public void ShowDetail()
    {
        // Opens the comparison dialog and frees it again from its own close callback.
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<GeneralTitleDetailUI>("UI/GeneralTitleDetailUI", titleUI =>
            {
                titleUI.Show(() =>
                    {
                        GameUI.Instance.ReleaseUI(titleUI, true);
                    });
            });
    }

    public void ChangeWarlord()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<HeroListUI>("UI/HeroListUI", heroListUI =>
            {
                // The filter callback below cuts the list down to heroes whose HeroInfo.Kingdom
                // equals the player's kingdom id.
                heroListUI.Show(0, () =>
                    {
                        GameUI.Instance.ReleaseUI(heroListUI, false);
                    }, 
                    hero =>
                    {
                        GameFlow.Instance.NET_AssignWarlord(hero.Id, (success) =>
                            {
                                if (success)
                                {
                                    // A new warlord changes both the warlord card and the title
                                    // cells, so the full Refresh runs here, not just RefreshCells.
                                    Refresh();
                                    heroListUI.Close();
                                }
                            });
                    },
                    listHeroes =>
                    {
                        var kingdomId = GameFlow.Instance.ClientModel.KingdomInfo.id;
                        listHeroes.RemoveAll(h => h.HeroInfo.Kingdom != kingdomId);
                    }, false);
            });
    }

    public void ChangeHero(GeneralTitleCell cell)
    {
        var user = GameFlow.Instance.ClientModel;
        var titles = user.UserHeroes.Titles;
        // check if title researched
        if (!titles.Dictionary.ContainsKey(cell.titleId))
        {
            // The message offers one action button. Its handler opens the research screen on the
            // hero tab, and closing that screen frees it and also cancels this message.
            GameUI.Instance.ShowMessageAction(TextData.getClientText(97), TextData.getClientText(374), messageUI => 
                {
                    messageUI.SetNameActions(new string[] { TextData.getClientText(118) });
                }, (actionUI, idx) =>
                {
                    GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ResearchCategoriesUI>("UI/ResearchCategoriesUI", researchCategoryUI =>
                    {
                        researchCategoryUI.ShowTabHero(() =>
                        {
                            GameUI.Instance.ReleaseUI(researchCategoryUI, false);
                            actionUI.Cancel();
                        });
                    });
                });
            return;
        }
        var info = GeneralTitleInfo.mapInfo[cell.titleId];
        // Intelligence must be strictly greater than Strength to pick list mode 4; a tie, such as
        // 3 and 3, falls to mode 5.
        var isInt = info.Intelligence > info.Strength;
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<HeroListUI>("UI/HeroListUI", heroListUI =>
            {
                heroListUI.Show(isInt ? 4 : 5, () =>
                    {
                        GameUI.Instance.ReleaseUI(heroListUI, false);
                    },
                    hero =>
                    {
                        // After a successful assignment only the title cells are redrawn, because
                        // the warlord card does not change.
                        GameFlow.Instance.NET_AssignGeneralTitle(hero.Id, cell.titleId, false, (success) =>
                            {
                                if (success)
                                {
                                    RefreshCells();
                                    heroListUI.Close();
                                }
                            });
                    },
                    listHeroes =>
                    {
                        var client = GameFlow.Instance.ClientModel;
                        // The current warlord is removed from the candidates, so the warlord
                        // cannot also be given a general title.
                        listHeroes.RemoveAll(x => x.Id == client.UserHeroes.WarlordId);
                    }, false);
            });
    }

    public void SkipResearchTitle(GeneralTitleCell cell)
    {

    }

    void Refresh()
    {
        var user = GameFlow.Instance.ClientModel;
        var warlord = user.GetHero(user.UserHeroes.WarlordId);
        heroDetailCell.ShowHero(warlord);
        RefreshCells();
    }

    /// <summary>
    /// Each cell counts as researched when its titleId is a key in Titles. The research time is 0
    /// unless IsResearching(researchId) holds, in which case it comes from the Reseaching map. The
    /// hero is null when the title is unresearched or its stored hero id is 0 or less. RefreshCells
    /// itself is passed to each cell, so a cell can redraw the whole list.
    /// </summary>
    void RefreshCells()
    {
        var user = GameFlow.Instance.ClientModel;
        var researching = user.GameModel.Reseaching;
        var titles = user.UserHeroes.Titles;
        for (var i = 0; i < titleCells.Count; ++i)
        {
            var cell = titleCells[i];
            var researched = titles.Dictionary.ContainsKey(cell.titleId);
            var researchTime = !user.IsResearching(cell.researchId) ? 0 : researching[cell.researchId];
            var heroId = !researched ? 0 : titles[cell.titleId];
            var hero = heroId <= 0 ? null : user.GetHero(heroId);
            cell.Show(researched, researchTime, hero, RefreshCells);
        }
    }

    void Awake()
    {
        // Show and Close both use dialogAnim, so this must run before either of them.
        dialogAnim = GetComponent<DialogAnim>();
    }
}
