/*
 * Writes one guild-map log line, with an optional tile label, and an icon and text that the log
 * source builds from the viewer's guild id.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LMCLogText : MonoBehaviour {
    public TextMeshProUGUI tileId;
    public Image logIcon;
    public TextMeshProUGUI logText;

    public void Show(LMCLog logData, int myGuildId, LMCLogDataSource logSource) {
        int pos = logData.Pos;

        if (tileId != null) {
            // Positions are laid out in rows of 13, for example pos 27 gives row 2 and column 1,
            // shown as column 2.
            int row = pos / 13;
            int col = pos % 13;

            tileId.text = string.Format("【 {0}{1}】", UIHelper.GetLMCRow(row), (col + 1));
        }

        logIcon.sprite = logSource.LogIcon(myGuildId, logData);
        logText.text = logSource.LogText(myGuildId, logData);
    }
}
