/*
 * One server button that shows a server's name and can switch itself to its development server id.
 */
using TMPro;
using UnityEngine;

public class SelectServerItem : MonoBehaviour
{
    public CaldaRenSettings.ConfigId serverId;
    public CaldaRenSettings.ConfigId serverDevId;
    public TextMeshProUGUI serverName;

    private void Start()
    {
        var info = CaldaRenSettings.GetConfigInfo(serverId);
        serverName.text = info.ServerName;
    }

    public void UpdateServerName(bool dev)
    {
        var info = CaldaRenSettings.GetConfigInfo(dev ? serverDevId : serverId);
        serverName.text = info.ServerName;
        if (dev)
        {
            // After this, serverId holds the development id, so SelectServerUI.SelectServer
            // reports that id.
            serverId = serverDevId;
        }
    }
}
