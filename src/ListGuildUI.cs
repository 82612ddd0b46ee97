/*
 * Dialog wrapper that passes a guild list to its GuildListUI and switches that content on and off
 * as the dialog becomes active or inactive.
 */
using System;
using System.Collections.Generic;
using Tacticsoft;
using UnityEngine;

public class ListGuildUI : UIController
{
    public GuildListUI content;
    DialogAnim dialogAnim;

    public void Show(List<GuildModel> listGuilds, int guildCount, Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        content.Show(listGuilds, guildCount);
    }

    public override void OnUIActive()
    {
        content.Switch(true);
    }

    public override void OnUIDeactive()
    {
        content.Switch(false);
    }

    private void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }

    
}
