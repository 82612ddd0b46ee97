using UnityEngine;

/// <summary>
/// Text and icon of one war log line, as seen by the given guild.
/// </summary>
public interface LMCLogDataSource {
    string LogText(int myGuildId, LMCLog logData);
    Sprite LogIcon(int myGuildId, LMCLog logData);
}
