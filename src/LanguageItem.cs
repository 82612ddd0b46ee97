/*
 * Labels a language option with its display name from CaldaRenSettings when the object starts.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LanguageItem : MonoBehaviour
{
    public CaldaRenSettings.UILanguage language;
    public TextMeshProUGUI serverName;
    // Use this for initialization
    void Start ()
    {
        serverName.text = CaldaRenSettings.GetLanguageName(language);
    }	
	
}
