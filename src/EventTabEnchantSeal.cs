/*
 * Tab for the event with id 33, which sells shop item 58: it shows the item, its cash price, a buy
 * button while the event is active, and a countdown to expiry. Switching the tab on redraws it,
 * and switching it off hides the buy button. BuyPromotion opens the purchase dialog and sends the
 * purchase to the server. OnRefreshUI keeps the countdown ticking once per second until expiry.
 */
using UnityEngine;
using TMPro;

public class EventTabEnchantSeal : UIGroup, IRefreshUIListener {
	#region Fields
	public TextMeshProUGUI timer;
	public InventoryItemCell itemCell;
	public TextMeshProUGUI itemCash;
	public TextMeshProUGUI status;
	public GameObject objtBtnBuy;
	public GameObject objBtn2;

	int preSec;
	bool isExpired = false;
	EnchantSealModel eventData;
	#endregion

	#region Public methods
	public void Clean() {
		objtBtnBuy.SetActive (false);
		isExpired = false;
	}

	protected override void OnSwitch(bool active) {
		if (!active) {
			objtBtnBuy.SetActive (false);
		} else {
			Refresh ();
		}
	}

	public void BuyPromotion() {
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BuyShopItemUI>("UI/BuyShopItemUI", (buyItemUI) => {
			// Confirming sends the chosen count and cash to the server. Only a successful response
			// shows the rewards and closes the dialog, so a failed purchase leaves it open. The
			// last callback passed here releases the dialog instance.
			buyItemUI.ShowBuyItem(58, (count, cash) => 
				GameFlow.Instance.NET_BuyShopItem(58, count, cash, (response) =>{
					if (response.Success) {
						GameUI.Instance.ShowGiftRewards(response.Reward, null, false, false);
						buyItemUI.Close();
					}
					}
			), () => GameUI.Instance.ReleaseUI(buyItemUI, true));
		});
	}

	public void Refresh() {
		eventData = GameFlow.Instance.ClientModel.Activity.GetEvent<EnchantSealModel>(33);
		ShopInfo stoneInfo = ShopInfo.mapInfo [58];
		// The first reward row of the shop entry supplies the two values given to the item cell,
		// taken from positions 1 and 2.
		int[] cfgReward = stoneInfo.Reward [0];
		itemCell.ShowItem (cfgReward[1], cfgReward[2], false);
		itemCash.text = Utility.StringHelper.FormatNumberDecimal (stoneInfo.Cash);
		bool canBuy = eventData.IsActive(ClientModel.ServerNow);
		objtBtnBuy.SetActive (canBuy);
		objBtn2.SetActive (false);
		status.gameObject.SetActive(!canBuy);
		if (!canBuy) {
			status.text = TextData.getClientText(218);
		}
		// Once expiry has been seen, the timer is not redrawn until Clean resets the flag.
		if (!isExpired) {
			RefreshTimer ();
		}
	}

	void RefreshTimer() {
		isExpired = eventData.ExpiredAt < ClientModel.ServerNow;
		int remainSec = (int) (eventData.ExpiredAt - ClientModel.ServerNow);
		if (remainSec >= 0) {
			preSec = (int)Time.time;
			timer.text = UIHelper.RunningTimer (remainSec);
		} else {
			timer.transform.parent.gameObject.SetActive (false);
		}
	}

	public void OnRefreshUI(UIController controller) 
    {
		if (!isExpired) {
			int nowSec = (int)Time.time;
			if (nowSec != preSec) {
				RefreshTimer();
			}
		}
	}
	#endregion

}
