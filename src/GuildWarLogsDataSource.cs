using System;

/// <summary>
/// What the war log screen asks of its battle: the player's team and the script of a logged fight.
/// </summary>
public interface GuildWarLogsDataSource {
    int TeamId { get; }
    void PullScript(int scriptId, int roomId, Action<FightingScript> onResponse);
}
