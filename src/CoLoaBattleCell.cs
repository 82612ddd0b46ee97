/*
 * Renders one grid cell: a ready cell shows its warrior count, while other cells drive an attached
 * player view that is reparented under the cell.
 */
using UnityEngine;
using TMPro;

public class CoLoaBattleCell : MonoBehaviour {
	
	public bool isReadyCell = false;

	public TextMeshProUGUI numPlayers;

	public CoLoaBattlePlayer Player { get; private set; }
	public void Show(ColoaCellModel cellInfo, string myPlayerName) {
		if (isReadyCell) {
			numPlayers.text = cellInfo.NumOfWarriors.ToString();
		}
		else {
			if (cellInfo.NumOfWarriors > 0 && Player != null) {
				Player.ShowPlayer(cellInfo.CurWarrior, cellInfo.Owner == 2, cellInfo.CurWarrior == myPlayerName);	
			}
		}
	}

	public void SetPlayer(CoLoaBattlePlayer newPlayer, bool stay = false) {
		Player = newPlayer;
		if (Player != null) {
			Player.gameObject.SetActive (true);
			// With stay false the player snaps to the cell's origin; with true it keeps its world
			// position.
			Player.transform.SetParent (this.transform, stay);
			if (!stay) {
				Player.transform.localPosition = Vector3.zero;
			}
		}
	}
}
