/*
 * Feeds one chat channel's messages to a table view. Refresh swaps in a new record list when the
 * channel or its version changes. The data-source methods then size each row from its measured
 * text and fill pooled ChatLine cells, fetched by the rounded-up height the table reports.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;


using Tacticsoft;
using TMPro;



public class ChatTabContent : UIGroup, ITableViewDataSource
{
    public TableView m_tableView;
    public ChatLine m_cellPrefab;

    private string channelId;
    private int chatVersion;
    private List<ChatRecord> chatRecords;
    private string playerId;

    public static TextMeshProHyperLink.HrefClickEvent clickHREF;

    public void Refresh(string channel, int version, List<ChatRecord> records)
    {
        playerId = GameFlow.Instance.ClientModel.IndexModel.UserId;

        // channelId starts null, so the first call always reloads. After that, a reload happens
        // only for a new version or a new channel, and it scrolls to position 1.0.
        if (chatVersion != version || !channel.Equals(channelId))
        {
			m_tableView.dataSource = this;
			chatVersion = version;
			channelId = channel;
			chatRecords = records;
			m_tableView.ReloadAtScroll(1.0f);
		}
	}

	protected override void OnSwitch(bool active)
    {
		m_tableView.Switch(active);
	}

	public int GetNumberOfRowsForTableView(TableView tableView)
    {
		return chatRecords.Count;
	}

	public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        // The height is the text's preferred height when wrapped at 876 units, plus 5 units of
        // padding.
        Vector2 textPreferedSize = m_cellPrefab.textLine.GetPreferredValues(chatRecords[row].ChatLine, 876.0f, float.PositiveInfinity);
        return textPreferedSize.y + 5.0f;
    }

	public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        float cellHeight = tableView.GetCellHeightAtRow(row);
        ChatLine cell = tableView.GetReusableCell(Mathf.CeilToInt(cellHeight).ToString()) as ChatLine;

        if(cell == null)
        {
            cell = Instantiate(m_cellPrefab);
            cell.gameObject.SetActive(true);
        }

		cell.Show(row, cellHeight, UIHelper.ChatLineContent(chatRecords[row], true, chatRecords[row].UserId.Equals(playerId)), clickHREF);
		return cell;
	}
}
