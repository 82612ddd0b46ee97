/*
 * Fills each bonus row with the final effect of one reborn step for the given kind. Row i reads
 * RebornDetailInfo id kind*1000+i+1, so kind 2, row 0 reads 2001, and the row shows the last
 * EffectId and EffectValue entries. The dialog opens instantly.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroRebornBonusUI : UIController
{
    public HeroBonusRow[] bonusRows;
    DialogAnim dialogAnim;

    public void Show(int kind, System.Action onClose)
    {
        dialogAnim.ShowInstantlyAndHideNoAnim(onClose);
        for (int i = 0; i < bonusRows.Length; i++)
        {
            int id = kind * 1000 + i + 1;
            RebornDetailInfo detail = RebornDetailInfo.mapInfo[id];
            int lastIdx = detail.EffectId.Length - 1;
            bonusRows[i].Show(detail.EffectId[lastIdx], detail.EffectValue[lastIdx]);
        }
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
}
