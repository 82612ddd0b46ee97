/*
 * Animation event callback that returns the finished lost-HP effect object to the battle UI.
 */
using UnityEngine;

public class CoLoaWarCastleLostHPEffectAnimEvent : MonoBehaviour
{
    public CoLoaCastleLostHpEffect objRoot;
    public CoLoaWarBattleUI batleUI;

    public void EffectEnd()
    {
       batleUI.StoreLostHpEffect(objRoot);
    }
}
