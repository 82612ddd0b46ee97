/*
 * Fills one row of the match schedule with the member count and a start time shifted by the server
 * time-zone offset. The row is colored green for the player's own match, red when the count is
 * 120, and white otherwise.
 */
using UnityEngine;
using TMPro;

public class ThanhDamTimeRow : MonoBehaviour {
	public TextMeshProUGUI time;
	public TextMeshProUGUI numMembers;
	
	public void Show(int matchId, int num, long startAt, int myMatchId) {
		numMembers.text = num.ToString();
		if (myMatchId == matchId) {
			numMembers.color = time.color = Color.green;
		} else if (num == 120) {
			numMembers.color = time.color = Color.red;
		} else {
			numMembers.color = time.color = Color.white;
		}
		
		System.DateTime unixTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
		unixTime = unixTime.AddSeconds(startAt + GameFlow.Instance.ServerTimeZoneShiftSeconds);
		time.text = string.Format("{0}:{1:00}", unixTime.Hour, unixTime.Minute);
	}
}
