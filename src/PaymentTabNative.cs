/*
 * Lists the purchasable native packs in a scrolling table and runs a purchase when a row is
 * chosen. Start copies the pack dictionaries from GameFlow, sorts them by "amount" from largest to
 * smallest and registers itself as the table's data source. The three table callbacks then read
 * that list. BuyPack turns a row back into a pack index and calls GameFlow.BuyPack with success,
 * error and progress callbacks. On success it logs the pack's price to the Facebook SDK.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Utility;
using Facebook.Unity;

public class PaymentTabNative : UIGroup, Tacticsoft.ITableViewDataSource {
	public Tacticsoft.TableView m_tableView;
	public PaymentPriceRow m_cellPrefab;
	public GameObject objIAPNotice;

	/// <summary>
	/// Pack dictionaries in display order, largest "amount" first; left empty when GameFlow returns
	/// no packs.
	/// </summary>
	List<Dictionary<string,object>> packs;

	public void BuyPack(PaymentPriceRow packItem) {
		// Rows run in the reverse order of the index passed to GameFlow: with 3 packs, row 0 gives
		// index 2 and row 2 gives index 0.
		int tokenIdx = packs.Count - 1 - packItem.Index;
		
		string packId = GameFlow.Instance.PackIdByIdx(tokenIdx);
		// An empty pack id shows an error message and starts no purchase.
		if(string.IsNullOrEmpty(packId)) {
			string title = TextData.getClientText(63);
			string msg = TextData.getClientText(155);
			GameUI.Instance.ShowMessage(title, msg, null);
			return;
		}
		
		GameUI.Instance.ShowLoading(TextData.getClientText(327), true, false);
		GameFlow.Instance.BuyPack(tokenIdx, delegate() {
			GameUI.Instance.HideLoading(delegate() {
				string msg = TextData.getClientText(175);
				GameUI.Instance.ShowMessage("STORE", msg, null);
				
				// The native pack table is looked up with "cash2" in the id replaced by "cash".
				// Its "name" with "USD" removed is parsed as the amount to log, e.g. "4.99USD"
				// gives 4.99.
				packId = packId.Replace("cash2", "cash");
				Dictionary<string, object> _nativePacks = GameFlow.Instance.GetNativePacks();
				Dictionary<string, object> _pack = _nativePacks[packId] as Dictionary<string, object>;
				string _usdStr = _pack["name"] as string;
				float _usd = float.Parse(_usdStr.Replace("USD", string.Empty));
				
				FB.LogPurchase (_usd, "USD", null);
			});
		}, delegate(string error) {
			string msg = error;
			GameUI.Instance.HideLoading(delegate() {
				GameUI.Instance.ShowMessage(TextData.getClientText(63), msg, null);
			});
		}, delegate() {
			GameUI.Instance.ShowLoading(TextData.getClientText(176), true, false);
		});
	}

	void Start () {
		packs = new List<Dictionary<string, object>>();
		Dictionary<string, object> tmp = GameFlow.Instance.GetNativePacks();
		if(tmp != null) {
			List<string> keys = new List<string>(tmp.Keys);
			for(int i = 0; i < keys.Count; i++) {
				Dictionary<string, object> pack = tmp[keys[i]] as Dictionary<string, object>;
				packs.Add(pack);
			}
			packs.Sort(delegate(Dictionary<string, object> x, Dictionary<string, object> y) {
				// The comparison runs y against x, so it sorts in descending order: a pack with
				// amount "500" comes before one with "100". Amounts are stored as strings and
				// parsed here.
				return int.Parse(y["amount"] as string).CompareTo(int.Parse(x["amount"] as string));
			});
		}
		m_tableView.dataSource = this;

		// The notice is shown only while GameFlow.IsBanIAP is true.
		objIAPNotice.SetActive(GameFlow.Instance.IsBanIAP);
	}
	
	public int GetNumberOfRowsForTableView (Tacticsoft.TableView tableView)
	{
		return this.packs.Count;
	}

	public float GetHeightForRowInTableView (Tacticsoft.TableView tableView, int row)
	{
		// Every row uses the prefab's height.
		RectTransform rect = this.m_cellPrefab.transform as RectTransform;
		return rect.rect.height;
	}
	public Tacticsoft.TableViewCell GetCellForRowInTableView (Tacticsoft.TableView tableView, int row)
	{
		PaymentPriceRow cell = tableView.GetReusableCell(this.m_cellPrefab.reuseIdentifier) as PaymentPriceRow;
		// A new instance is made only when the table has no cell to reuse; reused and new cells
		// are both filled by ShowPirce below.
		if (cell == null) {
			cell = GameObject.Instantiate(this.m_cellPrefab) as PaymentPriceRow;
			cell.gameObject.SetActive(true);
		}
		cell.ShowPirce(row, this.packs[row]);	
		return cell;
	}	
}
