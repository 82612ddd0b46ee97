/*
 * Shows a retirement dialog for one hero, with the hero's name, detail cell and one cloned item
 * cell per retirement reward, and replaces the talk line for heroes younger than 70. Confirm runs
 * the retire callback that Show stored. ShowRemove opens a separate dialog that asks the server to
 * unassign the stored hero, and that dialog closes only when the server reports success.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using TMPro;

public class HeroRetireUI : UIController
{
    public HeroDetailCell heroDetail;
    public TextMeshProUGUI heroName;
    public TextMeshProUGUI heroTalk;
    public InventoryItemCell itemSample;

    /// <summary>
    /// Show must run before Confirm, because Confirm invokes this delegate directly.
    /// </summary>
    private System.Action _onRetire;
    private HeroModel _hero;
    private DialogAnim dialogAnim;

    public void Show(HeroModel hero, System.Action onRetire, System.Action onClose)
    {
        _onRetire = onRetire;

        _hero = hero;
        dialogAnim.PlayShow(onClose);
        heroName.text = UIHelper.HeroName(hero.HeroInfo);
        heroDetail.ShowHero(hero);

        // Rewards maps item id to amount. The keys are sorted so cells appear by ascending id: ids
        // {30, 5} show as 5, then 30.
        var rewards = new Dictionary<int, int>();
        DataHelper.HeroRetireRewards(hero, rewards);
        var listReward = new List<int>(rewards.Keys);
        listReward.Sort();
        for (int i = 0; i < listReward.Count; i++)
        {
            // Each clone of the hidden template goes under the template's own parent. Passing
            // false keeps its local layout values.
            var cell = (InventoryItemCell)Instantiate(itemSample);
            cell.transform.SetParent(itemSample.transform.parent, false);
            // The third argument is true only when the reward amount is 0.
            cell.ShowItem(listReward[i], rewards[listReward[i]], rewards[listReward[i]] == 0);
            cell.gameObject.SetActive(true);
        }

        // Age is measured against server time. Below 70 the label gets client text 252; otherwise
        // the label keeps the text it already has.
        if (hero.Age(ClientModel.ServerNow) < 70)
        {
            heroTalk.text = TextData.getClientText(252); 
        }
    }

    public void ShowRemove()
    {
        // The inner confirm callback sends a fast unassign for the stored hero and closes the
        // remove dialog only on success. The close callback releases that dialog.
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<HeroRemovePropertiesUI>("UI/HeroRemovePropertiesUI", (removeUI) =>
        {
            removeUI.Show(_hero, () =>
            {
                GameFlow.Instance.NET_FastUnassignHero(_hero.Id, (success) =>
                {
                    if (success)
                    {
                        removeUI.Close();
                    }
                });
            }, () => GameUI.Instance.ReleaseUI(removeUI, true));
        });
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    public void Confirm()
    {
        _onRetire();
    }

    void Awake()
    {
        // Cached here because Show and Close both call it.
        dialogAnim = GetComponent<DialogAnim>();
    }
}
