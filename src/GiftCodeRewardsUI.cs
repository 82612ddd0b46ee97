/*
 * Shows reward popups in two modes. The single mode lists every reward at once and can fade out by
 * itself. The multi mode reveals rewards one at a time behind an effect and waits for a confirm
 * button. Each mode clones its cells from its own template-based pools, built in Awake, and tracks
 * cells in use in its own lists. Those cells go back to their pools in StoreRewards for the single
 * mode and in ConfirmMulti for the multi mode. While a reveal runs, playingGiftMulti blocks every
 * other show, hide and confirm call except ShowGiftMulti. hidingRewards and delayHideRewardsFrame
 * keep a fade from running twice or from running stale.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class GiftCodeRewardsUI : MonoBehaviour 
{
    public Image overlay;
    public CanvasGroup canvasGroup;
    public TextMeshProUGUI textConfirm;
    public TextMeshProUGUI giftTitle;

    public GameObject objGroupGiftCode;
    public RawImage giftHero;
    public InventoryItemCell giftItem;
    public GiftResourceCell giftResource;
    public InventoryGemCell giftGem;
    public InventoryCell giftEquip;
    public BattleRewardHeroExp heroExp;

    public GameObject objGroupMulti;
    public GameObject objMultiRoot;
    public RecruitAnimEffect prefabEffectAnimMulti;
    public Transform transRootMultiEffect;
    public GameObject objBtnConfirmMulti;
    public RawImage giftMultiAvatar;
    public GiftResourceCell giftMultiResource;
    public InventoryItemCell giftMultiItem;
    public InventoryGemCell giftMultiGem;
    public InventoryCell giftMultiEquip;
    public BattleRewardHeroExp giftMultiHeroExp;
    public Transform rootMultiRow1;
    public Transform rootMultiRow2;

    /// <summary>
    /// True while PlayHideRewards is fading, so that a second hide request is ignored.
    /// </summary>
    bool hidingRewards;
    /// <summary>
    /// Frame count of the latest auto-hide request. PlayHideRewards resets it to 0, which makes any
    /// pending AutoHideRewards give up.
    /// </summary>
    int delayHideRewardsFrame;
    /// <summary>
    /// Set by ShowRewardEffectMulti for the whole reveal, including the pause after it.
    /// </summary>
    bool playingGiftMulti;

    /// <summary>
    /// Reveal effects are reused by index across popups. The list only grows, up to the largest
    /// number of multi rewards shown so far.
    /// </summary>
    List<RecruitAnimEffect> multiEffects = new List<RecruitAnimEffect>();

    /// <summary>
    /// Pools and lists for the single popup. Each list holds exactly the cells taken from its pool,
    /// so StoreRewards can return them all.
    /// </summary>
    ObjectPool<RawImage> poolHero;
    ObjectPool<BattleRewardHeroExp> poolHeroExp;
    ObjectPool<InventoryItemCell> poolItem;
    ObjectPool<GiftResourceCell> poolResource;
    ObjectPool<InventoryGemCell> poolGem;
    ObjectPool<InventoryCell> poolEquip;
    List<RawImage> listHero = new List<RawImage>();
    List<BattleRewardHeroExp> listHeroExp = new List<BattleRewardHeroExp>();
    List<InventoryItemCell> listItem = new List<InventoryItemCell>();
    List<GiftResourceCell> listResource = new List<GiftResourceCell>();
    List<InventoryGemCell> listGem = new List<InventoryGemCell>();
    List<InventoryCell> listEquip = new List<InventoryCell>();

    /// <summary>
    /// A second set for the multi popup, kept apart so confirming or hiding one mode never returns
    /// the other mode's cells.
    /// </summary>
    ObjectPool<RawImage> poolHero2;
    ObjectPool<BattleRewardHeroExp> poolHeroExp2;
    ObjectPool<InventoryItemCell> poolItem2;
    ObjectPool<GiftResourceCell> poolResource2;
    ObjectPool<InventoryGemCell> poolGem2;
    ObjectPool<InventoryCell> poolEquip2;
    List<RawImage> listHero2 = new List<RawImage>();
    List<BattleRewardHeroExp> listHeroExp2 = new List<BattleRewardHeroExp>();
    List<InventoryItemCell> listItem2 = new List<InventoryItemCell>();
    List<GiftResourceCell> listResource2 = new List<GiftResourceCell>();
    List<InventoryGemCell> listGem2 = new List<InventoryGemCell>();
    List<InventoryCell> listEquip2 = new List<InventoryCell>();

    public void SetGiftTile(string title)
    {
        giftTitle.text = title;
    }

	/// <summary>
	/// Ignored while a multi reveal is running.
	/// </summary>
	public void ShowGiftRewards(GiftPack gift, bool autoHide = false, bool isBounty = false)
	{
	    if (playingGiftMulti)
	    {
	        return;
	    }
        // Cells from an earlier popup go back to their pools first, so they don't pile up
        // alongside the new rewards.
        StoreRewards();
        objGroupGiftCode.SetActive(true);
	    objGroupMulti.SetActive(false);
		overlay.gameObject.SetActive(true);
		foreach (var pair in gift.ListHeroes.Dictionary)
		{
			var h = poolHero.Get();
			listHero.Add(h);
            h.texture = UIHelper.GetHeroIcon(pair.Value.Id);
		}
		foreach (var pair in gift.Items.Dictionary)
		{
			var i = poolItem.Get();
			listItem.Add(i);
            i.ShowItem(pair.Value.Type, pair.Value.Quantity, true);
		}
		foreach (var pair in gift.Gems.Dictionary)
		{
			var g = poolGem.Get();
			listGem.Add(g);
            g.ShowGem(pair.Value.GemId, pair.Value.Quantity, false);
		}
		foreach (var pair in gift.Equipments.Dictionary)
		{
			var e = poolEquip.Get();
			listEquip.Add(e);
            e.Show(pair.Value, false, 0);
		}
		foreach (var pair in gift.Resources.Dictionary)
		{
			var r = poolResource.Get();
			listResource.Add(r);
		    // isBounty is passed only to resource cells.
		    r.Show(pair.Value.Type, pair.Value.Quantity, isBounty);
		}
		foreach (var pair in gift.UpdateHeroes.Dictionary)
		{
			var e = poolHeroExp.Get();
			listHeroExp.Add(e);
			e.Show(pair.Value);
		}
		textConfirm.text = TextData.getClientText(489);
		if (autoHide)
		{
			// The current frame count tags this request, so a newer request or a manual hide can
			// cancel it (see AutoHideRewards).
			StartCoroutine(AutoHideRewards(Time.frameCount));
		}
	}

    /// <summary>
    /// Each row is read as kind, id, quantity. Kind 1 is a resource, 2 an item, 5 a gem and 3 an
    /// equipment; any other kind is skipped. For example, {2, 7, 3} becomes ShowItem(7, 3, false).
    /// Rows of kinds 1, 2 and 5 need at least three entries.
    /// </summary>
    public void ShowGiftRewards(int[][] rewards, bool autoHide = false)
    {
        if (playingGiftMulti)
        {
            return;
        }
        objGroupGiftCode.SetActive(true);
        objGroupMulti.SetActive(false);
        overlay.gameObject.SetActive(true);
        for (var i = 0; i < rewards.Length; ++i)
        {
            var reward = rewards[i];
            if (reward[0] == 1)
            {
                var r = poolResource.Get();
                listResource.Add(r);
                r.Show(reward[1], reward[2], false);
            }
            else if (reward[0] == 2)
            {
                var item = poolItem.Get();
                listItem.Add(item);
                item.ShowItem(reward[1], reward[2], false);
            }
            else if (reward[0] == 5)
            {
                var g = poolGem.Get();
                listGem.Add(g);
                g.ShowGem(reward[1], reward[2], false);
            }
            else if (reward[0] == 3)
            {
                var e = poolEquip.Get();
                listEquip.Add(e);
                // Equipment uses only reward[1]; the quantity entry is not read and the other
                // arguments are fixed.
                e.ShowEquipmentOverview(reward[1], 1, 1, 0, -1, -1, -1, 0, 0, 0);
            }
        }
        textConfirm.text = TextData.getClientText(489);
    }

    /// <summary>
    /// Cells are placed in the same order that ShowRewardEffectMulti later reveals them: resources,
    /// items, gems, equipment, then heroes. Each starts at alpha 0, so it stays invisible until its
    /// effect makes it appear. The first five go to row 1 and the rest to row 2. For example, 3
    /// resources and 4 items fill row 1 with the resources and the first two items, because index
    /// reaches 5 there, and row 2 gets the last two items. Every cell prefab needs a CanvasGroup.
    /// </summary>
    public void ShowGiftMulti(GiftPack gift)
    {
        objGroupGiftCode.SetActive(false);
        objGroupMulti.SetActive(true);
        overlay.gameObject.SetActive(true);
        // The confirm button stays hidden until the reveal finishes. HideGiftRewards also refuses
        // to act while it is visible.
        objBtnConfirmMulti.SetActive(false);
        objMultiRoot.SetActive(true);
        var parent = rootMultiRow1;
        var index = 0;
        foreach (var pair in gift.Resources.Dictionary)
        {
            var r = poolResource2.Get();
            listResource2.Add(r);
            r.GetComponent<CanvasGroup>().alpha = 0;
            r.transform.SetParent(parent, false);
            r.transform.SetAsLastSibling();
            r.Show(pair.Value.Type, pair.Value.Quantity, false);
            ++index;
            if (index == 5)
            {
                parent = rootMultiRow2;
            }
        }
        foreach (var pair in gift.Items.Dictionary)
        {
            var i = poolItem2.Get();
            listItem2.Add(i);
            i.GetComponent<CanvasGroup>().alpha = 0;
            i.transform.SetParent(parent, false);
            i.transform.SetAsLastSibling();
            i.ShowItem(pair.Value.Type, pair.Value.Quantity, false);
            ++index;
            if (index == 5)
            {
                parent = rootMultiRow2;
            }
        }
        foreach (var pair in gift.Gems.Dictionary)
        {
            var g = poolGem2.Get();
            listGem2.Add(g);
            g.GetComponent<CanvasGroup>().alpha = 0;
            g.transform.SetParent(parent, false);
            g.transform.SetAsLastSibling();
            g.ShowGem(pair.Value.GemId, pair.Value.Quantity, false);
            ++index;
            if (index == 5)
            {
                parent = rootMultiRow2;
            }
        }
        foreach (var pair in gift.Equipments.Dictionary)
        {
            var e = poolEquip2.Get();
            listEquip2.Add(e);
            e.GetComponent<CanvasGroup>().alpha = 0;
            e.transform.SetParent(parent, false);
            e.transform.SetAsLastSibling();
            e.Show(pair.Value, false, 0);
            ++index;
            if (index == 5)
            {
                parent = rootMultiRow2;
            }
        }
        foreach (var pair in gift.ListHeroes.Dictionary)
        {
            var h = poolHero2.Get();
            listHero2.Add(h);
            // Here the icon comes from HeroInfo.id, while the single popup uses the entry's Id.
            h.texture = UIHelper.GetHeroIcon(pair.Value.HeroInfo.id);
            h.GetComponent<CanvasGroup>().alpha = 0;
            h.transform.SetParent(parent, false);
            h.transform.SetAsLastSibling();
            ++index;
            if (index == 5)
            {
                parent = rootMultiRow2;
            }
        }

        // StartCoroutine runs up to the coroutine's first yield straight away, so playingGiftMulti
        // is already true when this method returns.
        StartCoroutine(ShowRewardEffectMulti());
        textConfirm.text = TextData.getClientText(489);
    }

	/// <summary>
	/// There are three guards: a reveal still running, a fade already under way, and a multi popup
	/// waiting for confirmation. A multi popup can therefore be closed only through ConfirmMulti,
	/// never through this method or Escape.
	/// </summary>
	public void HideGiftRewards()
	{
	    if (playingGiftMulti)
	    {
	        return;
	    }
		if (hidingRewards)
		{
			return;
		}
        if (objBtnConfirmMulti.activeInHierarchy)
        {
            return;
        }
        StartCoroutine(PlayHideRewards());
	}

    /// <summary>
    /// Returns every multi cell to its pool and hides the overlay and multi root. It is ignored
    /// until the reveal coroutine has finished.
    /// </summary>
    public void ConfirmMulti()
    {
        if (playingGiftMulti)
        {
            return;
        }
        foreach(var i in listItem2)
        {
            poolItem2.Store(i);
        }
        listItem2.Clear();
        foreach (var i in listGem2)
        {
            poolGem2.Store(i);
        }
        listGem2.Clear();
        foreach (var i in listResource2)
        {
            poolResource2.Store(i);
        }
        listResource2.Clear();
        foreach (var i in listHero2)
        {
            poolHero2.Store(i);
        }
        listHero2.Clear();
        foreach (var i in listHeroExp2)
        {
            poolHeroExp2.Store(i);
        }
        listHeroExp2.Clear();
        foreach (var i in listEquip2)
        {
            poolEquip2.Store(i);
        }
        listEquip2.Clear();
        overlay.gameObject.SetActive(false);
        objMultiRoot.SetActive(false);
    }

	/// <summary>
	/// The fade runs only if no fade is running and the stamp is still this request's frame. For
	/// example, if a request on frame 100 is followed by one on frame 160, the first wakes after
	/// 1.5 s, sees 160 and does nothing.
	/// </summary>
	IEnumerator AutoHideRewards(int frame)
	{
		delayHideRewardsFrame = frame;
		yield return new WaitForSeconds(1.5f);
		if (!hidingRewards && delayHideRewardsFrame == frame)
		{
			yield return StartCoroutine(PlayHideRewards());
		}
	}

	/// <summary>
	/// Fades the single popup over 0.15 s with Back ease-out. Mathf.Lerp clamps its factor, so any
	/// overshoot from the easing cannot push alpha outside 0 to 1.
	/// </summary>
	IEnumerator PlayHideRewards()
	{
		hidingRewards = true;
		delayHideRewardsFrame = 0;
        var ease = new ActionEaseInverval {duration = 0.15f, tweenType = TweenFunc.TweenType.Back_EaseOut};
		var action = ease;
		while (!action.IsFinished)
		{
			// Yielding before each Step means every step uses a full frame's deltaTime.
			yield return null;
			var value = action.Step(Time.deltaTime);
			canvasGroup.alpha = Mathf.Lerp(1, 0, value);
		}
		canvasGroup.gameObject.SetActive(false);
		// Alpha goes back to 1 after deactivation, so the group is fully visible the next time it
		// is turned on.
		canvasGroup.alpha = 1;
		hidingRewards = false;
		overlay.gameObject.SetActive(false);
		StoreRewards();
	}

	/// <summary>
	/// Touches only the single-mode lists. Clearing them after storing keeps each list equal to the
	/// cells actually in use.
	/// </summary>
	void StoreRewards()
	{
		foreach (var i in listItem)
		{
			poolItem.Store(i);
		}
		listItem.Clear();
		foreach (var i in listEquip)
		{
			poolEquip.Store(i);
		}
		listEquip.Clear();
		foreach (var i in listGem)
		{
			poolGem.Store(i);
		}
		listGem.Clear();
		foreach (var i in listResource)
		{
			poolResource.Store(i);
		}
		listResource.Clear();
		foreach (var i in listHero)
		{
			poolHero.Store(i);
		}
		listHero.Clear();
		foreach (var i in listHeroExp)
		{
			poolHeroExp.Store(i);
		}
		listHeroExp.Clear();
	}

    IEnumerator ShowRewardEffectMulti()
    {
        playingGiftMulti = true;
        // One frame passes before cell positions are read, after the cells were parented to the
        // rows in ShowGiftMulti.
        yield return null;
        var gifts = new List<GameObject>(listResource2.Select(x => x.gameObject));
        gifts.AddRange(listItem2.Select(x => x.gameObject));
        gifts.AddRange(listGem2.Select(x => x.gameObject));
        gifts.AddRange(listEquip2.Select(x => x.gameObject));
        gifts.AddRange(listHero2.Select(x => x.gameObject));
        for(var i = 0; i < gifts.Count; ++i)
        {
            RecruitAnimEffect effect = null;
            var gift = gifts[i];
            // When there are fewer effects than rewards, a new one is cloned at this gift's world
            // position and kept. Otherwise the stored effect at this index is reactivated.
            if (i + 1 > multiEffects.Count)
            {
                effect = Instantiate(prefabEffectAnimMulti);
                effect.transform.SetParent(transRootMultiEffect, false);
                effect.transform.position = gift.transform.position;
                multiEffects.Add(effect);
            }
            else
            {
                effect = multiEffects[i];
                effect.gameObject.SetActive(true);
            }
            PlayEffect(effect, gift);
            // Each reveal starts 0.15 s after the one before. With 4 rewards, the confirm button
            // appears about 4 × 0.15 + 0.5 = 1.1 s after the first frame.
            yield return new WaitForSeconds(0.15f);
        }
        yield return new WaitForSeconds(0.5f);
        objBtnConfirmMulti.SetActive(true);
        playingGiftMulti = false;
    }

    /// <summary>
    /// The first callback makes the gift visible. The second deactivates the effect, which lets the
    /// reuse branch above reactivate it on a later reveal.
    /// </summary>
    void PlayEffect(RecruitAnimEffect effect, GameObject gift)
    {
        effect.Show(() =>
        {
            gift.GetComponent<CanvasGroup>().alpha = 1;
        }, () =>
        {
            effect.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Each pool clones from the template assigned in the inspector. Every show method depends on
    /// these pools, so none of them can run before Awake.
    /// </summary>
    void Awake()
    {
        poolHero = new ObjectPool<RawImage>(giftHero);
        poolHeroExp = new ObjectPool<BattleRewardHeroExp>(heroExp);
        poolItem = new ObjectPool<InventoryItemCell>(giftItem);
        poolGem = new ObjectPool<InventoryGemCell>(giftGem);
        poolResource = new ObjectPool<GiftResourceCell>(giftResource);
        poolEquip = new ObjectPool<InventoryCell>(giftEquip);

        poolHero2 = new ObjectPool<RawImage>(giftMultiAvatar);
        poolHeroExp2 = new ObjectPool<BattleRewardHeroExp>(giftMultiHeroExp);
        poolItem2 = new ObjectPool<InventoryItemCell>(giftMultiItem);
        poolGem2 = new ObjectPool<InventoryGemCell>(giftMultiGem);
        poolResource2 = new ObjectPool<GiftResourceCell>(giftMultiResource);
        poolEquip2 = new ObjectPool<InventoryCell>(giftMultiEquip);
    }

    void Update()
    {
        // The key is marked consumed even when one of HideGiftRewards' guards ends up ignoring the
        // request.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            GameUI.Instance.ConsumedEscapeKey();
            HideGiftRewards();
        }
    }
}
