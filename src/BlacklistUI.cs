/*
 * Shows and edits the local player's blacklist in a reusable table view. The list comes from the
 * client model as a flat array of pairs: the user id at an even index and the name at the next odd
 * index. Row r therefore reads entries 2r and 2r+1, and the row count is half the array length.
 * Adding and removing go through GameFlow network calls and call Refresh on success, which reads
 * the array again and reloads the table.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using Tacticsoft;

public class BlacklistUI : UIController, ITableViewDataSource {
    public TMPro.TextMeshProUGUI currentCount;
    public InputWSAWrapper inputNewUser;
    public TableView m_tableView;
    public BlacklistRow m_cellPrefab;
    DialogAnim dialogAnim;
    SyncArrayPrimive<string> communicationData;

    public void Show(Action onClose)
    {
        dialogAnim.PlayShow(onClose);

        m_tableView.dataSource = this;
        Refresh();
    }

    public void AddBlacklist()
    {
        // Refuses to add once the row count equals CaldaRenSettings.BlacklistCount; for example,
        // 20 entries with a limit of 10 give 10 rows and the limit message.
        if (communicationData.Count / 2 == CaldaRenSettings.BlacklistCount)
        {
            GameUI.Instance.ShowMessage(TextData.getClientText((int)TextID.MessageQAlliance), TextData.getClientText((int)TextID.MyBlacklistMaxText), null);
            return;
        }

        string username = inputNewUser.InputText;
        // Empty input and the local user's own id are refused before any request is sent.
        if (string.IsNullOrEmpty(username) || username == GameFlow.Instance.ClientModel.IndexModel.UserId)
        {
            GameUI.Instance.ShowMessage(TextData.getClientText((int)TextID.Error), TextData.getClientText((int)TextID.MyBlacklistErrText), null);
            return;
        }
            

        GameFlow.Instance.NET_UpdateBlacklist(username, true, (success) =>
        {
            if (success)
            {
                Refresh();
                // The input clears only after a successful request, so a failed add keeps the
                // typed text.
                inputNewUser.InputText = string.Empty;
            }
        });
    }

    /// <summary>
    /// Shared setup for the removal dialog, naming its action button with the Leave text.
    /// </summary>
    static System.Action<MessageActionUI> ans = (messageUI) =>
    {
        messageUI.SetNameActions(TextData.getClientText((int)TextID.Leave));
    };

    public void RemoveBlacklist(BlacklistRow cell)
    {
        GameUI.Instance.ShowMessageAction(TextData.getClientText((int)TextID.MyBlacklistTitle),
            TextData.getClientText((int)TextID.MyBlacklistText),
            ans,
            (actionUI, idx) =>
            {
                // Reads the id at cell.Index * 2 when the action is pressed, from the array last
                // loaded by Refresh; the dialog closes only when the request succeeds.
                string user = communicationData[cell.Index * 2];
                GameFlow.Instance.NET_UpdateBlacklist(user, false, (success) =>
                {
                    if (success)
                    {
                        actionUI.Cancel();
                        Refresh();
                    }
                });
            }
        );
    }

    void Refresh()
    {
        communicationData = GameFlow.Instance.ClientModel.CommunicationData.Blacklist;
        currentCount.text = string.Format(TextData.getClientText((int)TextID.AllianceMemCountText), communicationData.Count / 2, CaldaRenSettings.BlacklistCount);
        m_tableView.ReloadData();
    }

    private void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }

    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        return communicationData.Count / 2;
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        // Every row uses the prefab's height.
        return ((RectTransform)m_cellPrefab.transform).rect.height;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        // Reuses a pooled row when the table has one, otherwise instantiates the prefab.
        BlacklistRow cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as BlacklistRow;
        if (cell == null)
        {
            cell = Instantiate(m_cellPrefab);
            cell.gameObject.SetActive(true);
        }

        cell.Show(row, communicationData[row * 2 + 1], communicationData[row * 2]);

        return cell;
    }
}
