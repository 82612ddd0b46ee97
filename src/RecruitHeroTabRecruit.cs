/*
 * Drives the recruit tab's four hero draws: a single draw and a ten-draw for each of a normal side
 * and a special side. Each draw button hides that side's old reward, works out a price from
 * inventory counts, sends NET_RecruitHero and, on success, shows the reward and calls Refresh to
 * redraw the cost labels. A single draw reveals its reward through ShowGift and the
 * ShowRewardEffect coroutine, which fades an overlay in, plays a cached animation and fades the
 * overlay out. A ten-draw goes to the shared multi-reward popup instead. The fields
 * playingEffectx1 and pendingReward let OnSwitch undo a reveal left unfinished, and
 * versionInventory lets it skip Refresh when the inventory has not changed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Utility;

public class RecruitHeroTabRecruit : UIGroup {
    public DialogAnim dialogAnim;
    public TMPro.TextMeshProUGUI normalx1Free;
    public TMPro.TextMeshProUGUI normalx1Cash;
    public TMPro.TextMeshProUGUI normalx10Cash;
    public TMPro.TextMeshProUGUI normalx1Inventory;
    public TMPro.TextMeshProUGUI normalx10Inventory;
    public UnityEngine.UI.Image normalx1Item;
    public UnityEngine.UI.Image normalx10Item;

    public RawImage giftNormalAvatar;
    public TMPro.TextMeshProUGUI giftNormalGold, giftNormalFood;
    public InventoryItemCell giftNormalItem;
    public InventoryGemCell giftNormalGem;
    public InventoryCell giftNormalEquip;
    public RectTransform transNormalEffect;
    public Image overlayNormal;
    public Transform placeholderEffectNormal;
    public RecruitAnimEffect prefabEffectAnimNormal;

    public TMPro.TextMeshProUGUI specialx1Free;
    public TMPro.TextMeshProUGUI specialx1Cash;
    public TMPro.TextMeshProUGUI specialx10Cash;
    public TMPro.TextMeshProUGUI specialx1Inventory;
    public TMPro.TextMeshProUGUI specialx10Inventory;
    public Image specialx1Item;
    public Image specialx10Item;

    public RawImage giftSpecialAvatar;
    public TMPro.TextMeshProUGUI giftSpecialGold, giftSpecialFood;
    public InventoryItemCell giftSpecialItem;
    public InventoryGemCell giftSpecialGem;
    public InventoryCell giftSpecialEquip;
	public RectTransform transSpecialEffect;
	public Image overlaySpecial;
    public Transform placeholderEffectSpecial;
    public RecruitAnimEffect prefabEffectAnimSpecial;

    public AudioSource audioPlayer;

    /// <summary>
    /// Hero id from the last normal single draw, or 0 when that draw gave no hero; ShowHeroNormalx1
    /// reads it to open the detail view.
    /// </summary>
    int heroNormalx1Id;
    int heroSpecialx1Id;
    /// <summary>
    /// Each side's effect is built from its prefab the first time that side plays a reveal, then
    /// kept here and reused.
    /// </summary>
    RecruitAnimEffect effectNormal;
    RecruitAnimEffect effectSpecial;
    /// <summary>
    /// Reward object hidden while a reveal plays; OnSwitch shows it if the reveal was left
    /// unfinished.
    /// </summary>
    GameObject pendingReward;
    bool playingEffectx1;	
	/// <summary>
	/// Inventory version recorded by the last Refresh; 0 means no Refresh since creation or Clean,
	/// which makes OnSwitch refresh.
	/// </summary>
	int versionInventory = 0;

	/// <summary>
	/// Resets the state OnSwitch reads, so the next activation redraws the labels and does not
	/// treat an old reveal as pending.
	/// </summary>
	public void Clean(){
		playingEffectx1 = false;
		versionInventory = 0;
	}

    public void Normalx1() {
        HideRewards(false);
        ClientModel client = GameFlow.Instance.ClientModel;
        int heroTicketsCount = client.Inventory.GetItemCount(57);
        int clanCoinsCount = client.Inventory.GetItemCount(9);
        int price = 0;
        // The draw is free when the player holds any of item 57 or item 9; only when both counts
        // are zero or less is the price of entry 3 sent. For example, 0 of item 57 and 2 of item 9
        // gives price 0.
        if ((heroTicketsCount <= 0) && (clanCoinsCount <= 0))   {
            price = client.GetPrice(3);
        }
        // The callback acts only on success; on failure nothing in this tab changes, though
        // HideRewards has already cleared the slot.
        GameFlow.Instance.NET_RecruitHero(3, price, (RecruitResponse response) => {
            if (response.Success) {
                ShowGift(response.Reward, false);
                Refresh();
            }
        }, true);
    }

    public void Normalx10() {
        HideRewards(false);
        ClientModel client = GameFlow.Instance.ClientModel;
        int clanCoinsCount = client.Inventory.GetItemCount(9);
        // The ten-draw is free only from ten of item 9: holding 9 sends the price of entry 4, and
        // holding 10 or more sends 0.
        int price = clanCoinsCount < 10? client.GetPrice(4) : 0;
        GameFlow.Instance.NET_RecruitHero(4, price, (RecruitResponse response) => {
            if (response.Success) {
                // Ten-draw rewards skip the per-side reveal and go to the shared multi-reward
                // popup.
                GameUI.Instance.ShowRewardsMulti(response.Reward);
                Refresh();
            }
        }, true);
    }

    public void Specialx1() {
        HideRewards(true);
        ClientModel client = GameFlow.Instance.ClientModel;
        int heroTicketsCount = client.Inventory.GetItemCount(58);
        int extHeroTicketsCount = client.Inventory.GetItemCount(10);
        int price = 0;
        // Same rule as Normalx1 with item 58 and item 10: any of either makes the draw free,
        // otherwise the price of entry 5 is sent.
        if ((heroTicketsCount <= 0) && (extHeroTicketsCount <= 0))   {
            price = client.GetPrice(5);
        }
        GameFlow.Instance.NET_RecruitHero(5, price, (RecruitResponse response) => {
            if (response.Success) {
                ShowGift(response.Reward, true);
                Refresh();
            }
        }, true);
    }

    public void Specialx10() {
        HideRewards(true);
        ClientModel client = GameFlow.Instance.ClientModel;
        int extHeroTicketsCount = client.Inventory.GetItemCount(10);
        // As in Normalx10, but counted on item 10 with price entry 6; for example, 12 of item 10
        // gives price 0.
        int price = extHeroTicketsCount < 10? client.GetPrice(6) : 0;
        GameFlow.Instance.NET_RecruitHero(6, price, (RecruitResponse response) => {
            if (response.Success) {
                GameUI.Instance.ShowRewardsMulti(response.Reward);
                Refresh();
            }
        }, true);
    }

    /// <summary>
    /// When GetHero returns null for the stored id, as after a draw that gave no hero, nothing
    /// opens.
    /// </summary>
    public void ShowHeroNormalx1()  {
        HeroModel hero = GameFlow.Instance.ClientModel.GetHero(heroNormalx1Id);
        if (hero == null) return;
        StartCoroutine(ShowHeroDetail(heroNormalx1Id));
    }

    public void ShowHeroSpecialx1() {
        HeroModel hero = GameFlow.Instance.ClientModel.GetHero(heroSpecialx1Id);
        if (hero == null) return;
        StartCoroutine(ShowHeroDetail(heroSpecialx1Id));
    }

    /// <summary>
    /// Loads the detail UI if needed and checks each frame until it reports loaded. It then waits
    /// for the hero image coroutine, so the view opens with its image already set. The list holds
    /// only the drawn hero at index 0, the capital's name is looked up from the player's kingdom
    /// through the KingdomInfo and CastleInfo maps, and the close callback releases the UI.
    /// </summary>
    IEnumerator ShowHeroDetail(int heroId) {
        GameUI.Instance.CheckAndLoadUI("UI/HeroDetailUI", true);
        while (!GameUI.Instance.IsUILoaded("UI/HeroDetailUI", true))   {
            yield return null;
        }
        HeroDetailUI detailUI = 
            GameUI.Instance.GetLoadedUI("UI/HeroDetailUI").GetComponent<HeroDetailUI>();

        yield return StartCoroutine(detailUI.detailContentHero.SetHeroImage(heroId));
        List<HeroModel> listHeroes = new List<HeroModel>();
        listHeroes.Add(GameFlow.Instance.ClientModel.GetHero(heroId));
        int kingdomId = GameFlow.Instance.ClientModel.KingdomInfo.id;
        string castleName = CastleInfo.mapInfo[KingdomInfo.mapInfo[kingdomId].Capital].Name;
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<HeroDetailUI>("UI/HeroDetailUI", (HeroDetailUI heroDetailUI) => {
            heroDetailUI.ShowHero(listHeroes, 0, 
                0, GameFlow.Instance.ClientModel.GameModel.Glory,
                GameFlow.Instance.ClientModel.GameModel.PeakLevel,
                castleName, false, null, () => {
                GameUI.Instance.ReleaseUI(heroDetailUI);
            });
        });
	}

	/// <summary>
	/// Fills one side's reward slot from a single-draw gift and starts the reveal. Categories are
	/// checked in order (resources, items, gems, equipment, heroes), and only the first non-empty
	/// one is shown. Inside it, every entry writes the same slot, so the last entry visited is the
	/// one left on screen.
	/// </summary>
	void ShowGift (GiftPack gift, bool special) {		
		HideRewards(special);
        RawImage avatar = special ? giftSpecialAvatar : giftNormalAvatar;
        TMPro.TextMeshProUGUI gold = special ? giftSpecialGold : giftNormalGold;
        TMPro.TextMeshProUGUI food = special ? giftSpecialFood : giftNormalFood;
        InventoryItemCell ic = special ? giftSpecialItem : giftNormalItem;
        InventoryGemCell ig = special ? giftSpecialGem : giftNormalGem;
        InventoryCell eq = special ? giftSpecialEquip : giftNormalEquip;

        
        // Clearing the side's stored hero id first means a gift without a hero leaves the
        // hero-detail button doing nothing.
        if (special)    {
            heroSpecialx1Id = 0;
        }   else    {
            heroNormalx1Id = 0;
        }

		GameObject objReward = null;
		if (gift.Resources.Dictionary.Count > 0) {			
			foreach (KeyValuePair<int, ResourceCell> p in gift.Resources.Dictionary) {
				// Resource type 3 fills the food label and type 4 fills the gold label; any other
				// type leaves objReward as it was.
				if (p.Value.Type == 3) {
					objReward = food.transform.parent.gameObject;
					food.text = StringHelper.FormatNumber(p.Value.Quantity);
				} else if (p.Value.Type == 4) {
					objReward = gold.transform.parent.gameObject;
					gold.text = StringHelper.FormatNumber(p.Value.Quantity);
				}					
			}

        } else if (gift.Items.Dictionary.Count > 0) {
            foreach (KeyValuePair<int, ItemCell> p in gift.Items.Dictionary) {
                objReward = ic.gameObject;
                ic.ShowItem(p.Value.Type, p.Value.Quantity, false);
            }
        } else if (gift.Gems.Dictionary.Count > 0) {
            foreach (KeyValuePair<int, GemCell> p in gift.Gems.Dictionary) {
                objReward = ig.gameObject;
                ig.ShowGem(p.Value.GemId, p.Value.Quantity, false);
            }
        } else if (gift.Equipments.Dictionary.Count > 0)    {
            foreach (KeyValuePair<int, Equipment> p in gift.Equipments.Dictionary)  {
                objReward = eq.gameObject;
                eq.Show(p.Value, false);
            }
		} else if (gift.ListHeroes.Dictionary.Count > 0) {
			foreach (KeyValuePair<int, HeroModel> p in gift.ListHeroes.Dictionary) {
				objReward = avatar.gameObject;
				avatar.texture = UIHelper.GetHeroIcon(p.Value.HeroInfo.id);
                // Stored so ShowHeroNormalx1 or ShowHeroSpecialx1 can open this hero's detail
                // later.
                if (special)    {
                    heroSpecialx1Id = p.Value.HeroInfo.id;
                }   else    {
                    heroNormalx1Id = p.Value.HeroInfo.id;
                }
			}
        }
		// objReward is null when the gift matched no branch or no shown resource type, and
		// then no reveal is played. It stays hidden until the effect's first callback reveals it.
		if (objReward == null) return;
		objReward.SetActive(false);
		StartCoroutine(ShowRewardEffect(objReward, special));
	}		
	
	/// <summary>
	/// Plays a single-draw reveal. It locks the dialog with SetClose(true) and fades the side's
	/// overlay alpha from 0 to 0.65 over 0.25 seconds. It then runs the effect, whose first
	/// callback shows the hidden reward and whose second ends the wait. Finally it hides the
	/// effect, fades the overlay back to 0, hides the overlay and unlocks the dialog; if the tab is
	/// reactivated with playingEffectx1 still set, OnSwitch does this cleanup.
	/// </summary>
	IEnumerator ShowRewardEffect(GameObject objReward, bool special) {
        dialogAnim.SetClose(true);
        playingEffectx1 = true;
        pendingReward = objReward;
		if (GameFlow.Instance.SfxOn) {
			audioPlayer.loop = false;
			audioPlayer.Play();
		}
        RectTransform groupEffect = special? transSpecialEffect : transNormalEffect;
        // Making the effect group the last sibling draws it above the other children of its
        // parent.
        groupEffect.SetAsLastSibling();

        Image overlay = special? overlaySpecial : overlayNormal;
        // Only the alpha of this copied color is changed, so the overlay keeps its own RGB values.
        Color c = overlay.color;
        overlay.gameObject.SetActive(true);
        ActionEaseInverval actionIn = new ActionEaseInverval();
        actionIn.duration = 0.25f;
        actionIn.tweenType = TweenFunc.TweenType.Cubic_EaseInOut;

		float alphaFrom = 0f;
		float alphaTo = 0.65f;
		// Step advances the ease by the frame time and gives the fraction used for the lerp. After
		// the loop the alpha is set to the end value, in case the last step stopped short of it.
		while (!actionIn.IsFinished) {
			float t = actionIn.Step(Time.deltaTime);
			c.a = Mathf.Lerp(alphaFrom, alphaTo, t);
			overlay.color = c;
			yield return null;
		}
		c.a = alphaTo;
		overlay.color = c;

        bool isFinished = false;
        RecruitAnimEffect effect = special? effectSpecial : effectNormal;
        // The first reveal on a side creates the effect under that side's placeholder at local
        // origin. Parenting with worldPositionStays false keeps the prefab's local layout.
        if (effect == null) {
            RecruitAnimEffect prefabEffect = special ? prefabEffectAnimSpecial : prefabEffectAnimNormal;
            Transform placeholderEffect = special ? placeholderEffectSpecial : placeholderEffectNormal;
            effect = (RecruitAnimEffect)Instantiate(prefabEffect);
            effect.transform.SetParent(placeholderEffect, false);
            effect.transform.localPosition = Vector3.zero;
            if (special)    {
                effectSpecial = effect;
            }   else    {
                effectNormal = effect;
            }
        }
        effect.Show(() => {
            objReward.SetActive(true);}, 
            () => {isFinished = true;}
        );

        while (!isFinished) {
            yield return null;
        }
        effect.gameObject.SetActive(false);
        ActionEaseInverval actionOut = new ActionEaseInverval();
        actionOut.duration = 0.25f;
        actionOut.tweenType = TweenFunc.TweenType.Cubic_EaseInOut;

        alphaFrom = 0.65f;
        alphaTo = 0;
        // Re-reading the color makes the fade-out start from the overlay's current alpha.
        c = overlay.color;

        while (!actionOut.IsFinished) {
            float t = actionOut.Step(Time.deltaTime);
            c.a = Mathf.Lerp(alphaFrom, alphaTo, t);
            overlay.color = c;
            yield return null;
        }
        c.a = alphaTo;
        overlay.color = c;
        overlay.gameObject.SetActive(false);
        playingEffectx1 = false;
        dialogAnim.SetClose(false);
    }

    /// <summary>
    /// Redraws both sides' cost labels from item counts and records the inventory version. For the
    /// normal single draw, with non-negative counts, the free label shows when item 57 is above 0,
    /// the inventory label when item 57 is 0 and item 9 is above 0, and the cash label when both
    /// are 0. For the ten-draw, the inventory label shows from 10 of item 9 and the cash label
    /// below 10. For example, counts of 0 and 3 show the inventory single draw and the cash
    /// ten-draw.
    /// </summary>
    void Refresh() {        
        ClientModel client = GameFlow.Instance.ClientModel;
		versionInventory = client.Inventory.Version;
        int heroTicketsCount = client.Inventory.GetItemCount(57);
        int clanCoinsCount = client.Inventory.GetItemCount(9);

        normalx1Free.gameObject.SetActive(heroTicketsCount > 0);
        normalx1Inventory.transform.parent.gameObject.SetActive(
            heroTicketsCount == 0 && clanCoinsCount > 0);
        normalx10Inventory.transform.parent.gameObject.SetActive(clanCoinsCount >= 10);

        // The ten-draw inventory text is written whatever the count, while the single-draw texts
        // are written only for the group that is shown.
        normalx10Inventory.text = string.Format(TextData.getClientText(260), 
            StringHelper.FormatNumberDecimal(clanCoinsCount));

        normalx1Cash.transform.parent.gameObject.SetActive(
            heroTicketsCount == 0 && clanCoinsCount == 0);
        normalx10Cash.transform.parent.gameObject.SetActive(clanCoinsCount < 10);

        if (heroTicketsCount > 0) {
            normalx1Free.text = string.Format(TextData.getClientText(248), heroTicketsCount);
        }  else if (clanCoinsCount > 0)    {
            normalx1Inventory.text = string.Format(TextData.getClientText(260),
                StringHelper.FormatNumberDecimal(clanCoinsCount));
        }   else    {
            int normalRecruitPrice = client.GetPrice(3);
            normalx1Cash.text = StringHelper.FormatNumberDecimal(normalRecruitPrice);
        }

        normalx10Cash.text = StringHelper.FormatNumberDecimal(client.GetPrice(4));

        // The special side follows the same rules with item 58 and item 10, and with price entries
        // 5 and 6.
        int extHeroTicketsCount = client.Inventory.GetItemCount(58);
        int extClanCoinsCount = client.Inventory.GetItemCount(10);

        specialx1Free.gameObject.SetActive(extHeroTicketsCount > 0);
        specialx1Inventory.transform.parent.gameObject.SetActive(
            extHeroTicketsCount == 0 && extClanCoinsCount > 0);
        specialx10Inventory.transform.parent.gameObject.SetActive(
            extClanCoinsCount >= 10);

        specialx1Cash.transform.parent.gameObject.SetActive(
            extHeroTicketsCount == 0 && extClanCoinsCount == 0);
        specialx10Cash.transform.parent.gameObject.SetActive(extClanCoinsCount < 10);

        specialx10Inventory.text = string.Format(TextData.getClientText(260),
            StringHelper.FormatNumberDecimal(extClanCoinsCount));

        if (extHeroTicketsCount > 0) {
            specialx1Free.text = string.Format(TextData.getClientText(248), extHeroTicketsCount);
        }   else if (extClanCoinsCount > 0) {
            specialx1Inventory.text = string.Format(TextData.getClientText(260),
                StringHelper.FormatNumberDecimal(extClanCoinsCount));
        }   else    {
            int specialRecruitPrice = client.GetPrice(5);
            specialx1Cash.text = StringHelper.FormatNumberDecimal(specialRecruitPrice);
        }

        specialx10Cash.text = StringHelper.FormatNumberDecimal(client.GetPrice(6));
    }

    /// <summary>
    /// Hides all six reward slots of one side. Each draw method calls it before sending its
    /// request, and ShowGift calls it again before filling one slot.
    /// </summary>
    void HideRewards(bool special) {
        RawImage avatar = special ? giftSpecialAvatar : giftNormalAvatar;
        TMPro.TextMeshProUGUI gold = special ? giftSpecialGold : giftNormalGold;
        TMPro.TextMeshProUGUI food = special ? giftSpecialFood : giftNormalFood;
        InventoryItemCell ic = special ? giftSpecialItem : giftNormalItem;
        InventoryGemCell ig = special ? giftSpecialGem : giftNormalGem;
        InventoryCell eq = special ? giftSpecialEquip : giftNormalEquip;

        avatar.transform.gameObject.SetActive(false);
        // Gold and food are hidden through their parent object, the same object ShowGift activates
        // for them.
        gold.transform.parent.gameObject.SetActive(false);
        food.transform.parent.gameObject.SetActive(false);
        ic.gameObject.SetActive(false);
        ig.gameObject.SetActive(false);
        eq.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets the currency icons once: item 9 on both normal buttons and item 10 on both special
    /// buttons.
    /// </summary>
    void Awake() {
        normalx1Item.sprite = UIHelper.GetItemIcon(9);
        specialx1Item.sprite = UIHelper.GetItemIcon(10);
        normalx10Item.sprite = UIHelper.GetItemIcon(9);
        specialx10Item.sprite = UIHelper.GetItemIcon(10);
    }

    /// <summary>
    /// On activation, Refresh runs only when no version is recorded or the inventory version has
    /// moved, so switching back to the tab with nothing changed keeps the labels as they are.
    /// </summary>
    protected override void OnSwitch(bool active) {
        if (active) {
			if(versionInventory == 0 || versionInventory != GameFlow.Instance.ClientModel.Inventory.Version){
				Refresh();
			}
            // Resets what a reveal interrupted by a tab switch left behind, including the dialog
            // lock set by SetClose(true).
            if (playingEffectx1) {
                if (pendingReward != null)  {
                    pendingReward.SetActive(true);
                }
                dialogAnim.SetClose(false);
                overlayNormal.gameObject.SetActive(false);
                overlaySpecial.gameObject.SetActive(false);
                if (effectNormal != null)   {
                    effectNormal.gameObject.SetActive(false);
                }
                if (effectSpecial != null)  {
                    effectSpecial.gameObject.SetActive(false);
                }
                playingEffectx1 = false;
            }
        }
    }
}
