/*
 * Server picker. Each button shows its main server, its development server, or nothing, depending
 * on which ids are configured. The picked button's serverId is passed to the caller, the
 * background texture is freed on removal, and Escape asks whether to quit the app.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

public class SelectServerUI : UIController {
    public RawImage background;
    public List<SelectServerItem> serverItems;
    private System.Action<CaldaRenSettings.ConfigId> _onSelectServer;
    
    public void Show(System.Action<CaldaRenSettings.ConfigId> onSelectServer)
    {
        _onSelectServer = onSelectServer;
        var configServers = CaldaRenSettings.ConfigServers;
        foreach (var item in serverItems)
        {
            // The main id wins when both are configured. A button whose two ids are both missing
            // is hidden.
            if (configServers.Contains(item.serverId))
            {
                item.UpdateServerName(false);
            }
            else if (configServers.Contains(item.serverDevId))
            {
                item.UpdateServerName(true);
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }
    }
    
    public  void SelectServer(SelectServerItem serverItem)
    {
        _onSelectServer(serverItem.serverId);
    }
    
    public override void OnUIRemoved()
    {
        // The reference is cleared first so the image stops using the texture before it is
        // unloaded.
        Texture bg = background.texture;
        background.texture = null;
        Resources.UnloadAsset(bg);
    }

    public override void OnUIRefresh()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Only the action button quits. Cancel just closes the prompt.
            GameUI.Instance.ShowMessageAction("EXIT", "Do you want to exit game?", exitUI => {
                exitUI.SetNameActions("EXIT");
                exitUI.SetNameCancel("NO");
            }, (exitUI, idx) => {
                Application.Quit();
            });
        }
    }
}
