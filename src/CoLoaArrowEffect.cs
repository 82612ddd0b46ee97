/*
 * Attaches an arrow animation to a battle player, facing the attacker's way or mirrored, and plays
 * it once as a coroutine.
 */
using UnityEngine;

using System.Collections;

using DragonBones;

public class CoLoaArrowEffect : MonoBehaviour
{
    public Transform transRoot;
    public UnityArmatureComponent arrow;

    public void ShowAt(CoLoaBattlePlayer player, bool isAttacker)
    {
        transform.SetParent(player.transform, false);
        transform.localPosition = new Vector3(0f, 0f, 0f);

        // Flipping x on the root mirrors the arrow for the defender.
        transRoot.localScale = new Vector3(isAttacker ? 1f : -1f, 1f, 1f);
    }

    public IEnumerator PlayArrowAnim()
    {
        arrow.animation.Play(null, 1);
        while(!arrow.animation.isCompleted)
        {
            yield return null;
        }
    }
}
