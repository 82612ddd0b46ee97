/*
 * Controls one warrior's view: the name label, the own-player arrow and green tint, the facing set
 * by the sign of transDir's x scale, and a DragonBones animation chosen by state name from the
 * listed constants.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CoLoaBattlePlayer : MonoBehaviour {

	public const string WARRIOR_BLUE_STAND = "standing_blue";
	public const string WARRIOR_BLUE_WALK = "walking_blue";
	public const string WARRIOR_BLUE_ATK = "walking_blue_attack";

	public const string WARRIOR_RED_STAND = "standing_red";
	public const string WARRIOR_RED_WALK = "walking_red";
	public const string WARRIOR_RED_ATK = "walking_red_attack";


	public DragonBones.UnityArmatureComponent animPlayer;
	public GameObject objArrowMyPlayer;
	public TextMeshProUGUI playerName;
	public Transform transDir;

	public bool IsAttacker { get; private set; }
	public int PlayerId { get; set; }
	public void ShowPlayer(string name, bool isAttacker, bool isMyPlayer) {
		objArrowMyPlayer.SetActive (isMyPlayer);
		playerName.text = name;
		playerName.color = isMyPlayer ? Color.green : Color.white;
		IsAttacker = isAttacker;

		var scale = transDir.localScale;
		// Attackers keep the prefab's default facing and defenders are mirrored; Abs keeps
		// repeated calls from flipping it back, e.g. an x of -2 becomes 2 for an attacker or -2
		// for a defender.
		scale.x = Mathf.Abs (scale.x) * (isAttacker ? 1 : -1);
		transDir.localScale = scale;
	}

	public int GetTransDirSiblingIndex() {
		return transDir.GetSiblingIndex ();
	}

	public void PlayAnimState(string animState) {
		animPlayer.animation.Play (animState, -1);
	}

}
