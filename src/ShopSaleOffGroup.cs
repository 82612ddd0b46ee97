/*
 * Shows one sale-off group's items with their prices and sold state, plus a countdown to the
 * group's next refresh.
 */
using UnityEngine;

public partial class ShopSaleOffGroup : UnityEngine.MonoBehaviour
{
	public int saleGroup;
	public TMPro.TextMeshProUGUI refreshTimer;
	public System.Collections.Generic.List<SaleoffItemCell> saleoffItems;

	private long nextRefreshAt;

	public void Refresh(long timeRefresh, System.Collections.Generic.List<int> saleoffIds, SaleOffGroupPrice source)
	{
		nextRefreshAt = timeRefresh;
		// saleoffIds needs at least as many entries as saleoffItems; price is taken by slot
		// position, sold state by kind id.
		for (int i = 0; i < saleoffItems.Count; ++i)
		{
			int kindId = saleoffIds[i];
			saleoffItems[i].Show(kindId, source.SaleOffPrice(saleGroup, i), source.IsSaleOffSold(saleGroup, kindId));
		}
	}

	public void RefreshTimer()
	{
		// The stored refresh time minus the server's current time, cut to an int and formatted as
		// a running timer.
		int timeRemaining = (int)(nextRefreshAt - ClientModel.ServerNow);
		refreshTimer.text = UIHelper.RunningTimer(timeRemaining);
	}
}
