/*
 * Language picker that shows only the languages the settings allow and passes the chosen one to
 * the caller. It frees its background texture when removed, and Escape asks to exit the game.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

public class SelectLanguageUI : UIController {
    public RawImage background;
    public List<LanguageItem> languageItems;

    private System.Action<CaldaRenSettings.UILanguage> _onSelectLanguage;

    public void Show(System.Action<CaldaRenSettings.UILanguage> onSelectLanguage)
    {
        _onSelectLanguage = onSelectLanguage;
        var configLanguagues = CaldaRenSettings.ConfigLanguagues;
        foreach (var item in languageItems)
        {
            // Items whose language is not in the configured list are hidden, not removed.
            item.gameObject.SetActive(configLanguagues.Contains(item.language));
        }
    }

    public  void SelectLanguage(LanguageItem languageItem)
    {
        _onSelectLanguage(languageItem.language);
    }

    public override void OnUIRemoved()
    {
        // The reference is cleared before unloading so the image no longer points at the freed
        // texture.
        Texture bg = background.texture;
        background.texture = null;
        Resources.UnloadAsset(bg);
    }

    public override void OnUIRefresh()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            GameUI.Instance.CheckShowExitGame();
        }
    }
}
