/*
 * Fills the battle result dialog. It shows a win or lose banner animation and one experience row
 * per updated hero, each cloned from heroTemplate. Only on a win does it add resource and item
 * gift cells cloned from their samples. The report and exit actions are callbacks passed in by the
 * caller; Exit closes through the DialogAnim fetched in Awake.
 */
using Utility;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleRewardUI : UIController
{
    public BattleRewardHeroExp heroTemplate;
    public DragonBones.UnityArmatureComponent objWin;
    public DragonBones.UnityArmatureComponent objLose;

    public GiftResourceCell resourceSample;
    public GiftItemCell itemSample;

    DialogAnim dialogAnim;

    System.Action _onReport;

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }

    public void Show(FightingScript results, System.Action onReport, System.Action onExit)
    {
        dialogAnim.ShowInstantlyAndHideNoAnim(onExit);
        _onReport = onReport;

        // isWin is true exactly when IsWin and IsAttacker are equal, so a false IsWin counts as a
        // win when IsAttacker is also false.
        bool isWin = (results.IsWin && results.IsAttacker) || (!results.IsWin && !results.IsAttacker);
        objWin.gameObject.SetActive(isWin);
        objLose.gameObject.SetActive(!isWin);

        foreach (var kvp in results.Reward.UpdateHeroes.Dictionary)
        {
            // Clones go under the template's parent, and the template itself stays as the source.
            BattleRewardHeroExp h = GameObject.Instantiate(heroTemplate);
            h.gameObject.SetActive(true);
            h.transform.SetParent(heroTemplate.transform.parent);
            h.transform.localPosition = Vector3.zero;
            h.transform.localScale = Vector3.one;
            h.Show(kvp.Value);
        }

        if (isWin)
        {
            // The second argument makes the armature animation play once.
            objWin.animation.Play(null, 1);

            SyncMapSyncObject<ResourceCell> resources = results.Reward.Resources;

            foreach (KeyValuePair<int, ResourceCell> kvp in resources.Dictionary)
            {
                GiftResourceCell item = GameObject.Instantiate(resourceSample);
                item.gameObject.SetActive(true);
                item.transform.SetParent(resourceSample.transform.parent, false);
                item.Show(kvp.Value.Type, kvp.Value.Quantity, true);
            }

            SyncMapSyncObject<ItemCell> items = results.Reward.Items;

            foreach (KeyValuePair<int, ItemCell> kvp in items.Dictionary)
            {
                GiftItemCell item = GameObject.Instantiate(itemSample);
                item.gameObject.SetActive(true);
                item.transform.SetParent(itemSample.transform.parent, false);
                // The leading 2 is the same reward-kind value that BattleTileBossUI.FindItems
                // checks for item rewards.
                item.ShowGift(new int[] { 2, kvp.Value.Type, kvp.Value.Quantity });
            }
        }
        else
        {
            objLose.animation.Play(null, 1);
        }
    }

    public void Exit()
    {
        dialogAnim.Close();
    }

    public void ShowReport()
    {
        // Relies on Show having set the callback first; invoking a null delegate throws.
        _onReport();
    }

    public override void OnUIStart()
    {
        RawImage bg = transform.GetChild(0).GetComponent<RawImage>();
        // Tints the first child's background material to black at about 82 percent opacity
        // (210/255).
        bg.material.color = new Color(0f, 0f, 0f, 210f / 255f);
    }
}
