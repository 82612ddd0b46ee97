/*
 * Shows an NPC count as plain text in one label.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GuildWarNPCCell : MonoBehaviour
{

	public TextMeshProUGUI npcCount;

    public void ShowCount(int count)
    {
        npcCount.text = count.ToString();
    }

}
