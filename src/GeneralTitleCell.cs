/*
 * Shows one title slot. Its name is read once in Awake from GeneralTitleInfo by titleId; Show
 * displays the hero's detail cell, or a placeholder when hero is null, plus a lock overlay
 * whenever active is false.
 */
using System;
using UnityEngine;
using TMPro;
using Utility;

public class GeneralTitleCell : MonoBehaviour
{
    public int titleId;
    public int researchId;

    public TextMeshProUGUI titleName;
    public GameObject objNone;

    public HeroDetailCell heroDetailCell;

    public GameObject objLocked;

    public void Show(bool active, int timeResearch, HeroModel hero, Action onSkipFinished)
    {
        this.objNone.SetActive(hero == null);
        this.heroDetailCell.gameObject.SetActive(hero != null);

        if (hero != null)
        {
            this.heroDetailCell.ShowHero(hero);
        }        

        this.objLocked.SetActive(!active);
    }

    private void Awake()
    {
        // titleId must already be set on the component before Awake runs, because the name is
        // looked up only here.
        GeneralTitleInfo titleInfo = GeneralTitleInfo.mapInfo[titleId];
        this.titleName.text = titleInfo.Name;
    }
}
