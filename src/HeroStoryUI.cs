/*
 * Opens a hero's story dialog. It plays the show animation with the close callback, sets the name
 * and looks up the story text by the hero info's Story key.
 */
using System;
using UnityEngine;
using TMPro;

public class HeroStoryUI : MonoBehaviour
{
    public TextMeshProUGUI heroName;
    public TextMeshProUGUI story;

    private DialogAnim dialogAnim;

    public void ShowStory(HeroModel hero, Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        UIHelper.SetHeroName(heroName, hero.HeroInfo);	
        HeroStoryInfo info = HeroStoryInfo.mapInfo[hero.HeroInfo.Story];
        story.text = info.Story;
    }

    void Awake()
    {
        // Cached here for ShowStory to use.
        dialogAnim = GetComponent<DialogAnim>();
    }
}
