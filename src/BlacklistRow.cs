/*
 * A table row showing a blocked user's name and id; it keeps its row index so a removal can find
 * the entry.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

public class BlacklistRow : TableViewCell {
    public TMPro.TextMeshProUGUI info;

    public int Index
    {
        get; private set;
    }

    public void Show(int index, string userName, string userId)
    {
        Index = index;
        info.text = string.Format("<b><color=#BBB4A1FF>{0}</color></b> ({1})", userName, userId);
    }
}
