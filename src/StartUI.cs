using System;
using TMPro;
using UnityEngine;

/// <summary>
/// Start screen kept under the patching and login screens; it offers the change-server and
/// change-language buttons while the login form is shown, and the client version and server.
/// </summary>
public class StartUI : UIController
{
    public GameObject objChangeServer;
    public GameObject objChangeLanguage;
    public TextMeshProUGUI versionNotify;

    private Action _onChangeServer;
    private Action _onChangeLanguage;

    public void Show(Action onChangeServer, Action onChangeLanguage)
    {
        _onChangeServer = onChangeServer;
        _onChangeLanguage = onChangeLanguage;
        ShowChangeServer(false);
        ShowChangeLanguage(false);
        ShowVersionNotify();
    }

    public void ShowChangeServer(bool show)
    {
        objChangeServer.SetActive(show);
    }

    public void ShowChangeLanguage(bool show)
    {
        objChangeLanguage.SetActive(show);
    }

    public void ShowVersionNotify()
    {
        versionNotify.text = string.Format("{0} - {1}", CaldaRenSettings.BuildVersion, GameFlow.Instance.ServerConfigInfo.ServerName);
    }

    public void ChangeServer()
    {
        _onChangeServer();
    }

    public void ChangeLanguage()
    {
        _onChangeLanguage();
    }
}
