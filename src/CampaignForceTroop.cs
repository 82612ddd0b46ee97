/*
 * Shows one enemy force in a campaign with its name and troop count; status 0 makes it clickable
 * with a target marker, and status 1 shows it as occupied.
 */
using TMPro;
using UnityEngine;

public class CampaignForceTroop : MonoBehaviour
{
    // Inspector params
    public UIGraphicsRaycastEmpty troop;
    public TextMeshProUGUI troopName;
    public TextMeshProUGUI troopNum;
    public GameObject occupied;
    public GameObject currentTarget;

    // method
    public void Show (int forceId, int num, int occupiedStatus)
    {
        troop.raycastTarget = occupiedStatus == 0;

        PveForceInfo item = PveForceInfo.mapInfo[forceId];
        troopName.text = item.Name;
        troopNum.text = num.ToString();
        occupied.SetActive(occupiedStatus == 1);
        currentTarget.SetActive(occupiedStatus == 0);
    }
}
