/*
 * News tab that loads GameFlow's news dictionary once after each Clean, sorts its keys, and feeds
 * a table of NewsCell rows sized to their content text.
 */
using UnityEngine;
using Tacticsoft;
using System.Collections.Generic;

public class MailTabNews : UIGroup, ITableViewDataSource
{
    public Tacticsoft.TableView m_tableView;
    public NewsCell m_cellPrefab;
    public UnityEngine.UI.Text textSample;
    private List<string> newsKeys;
    private Dictionary<string, object> NewsData;

    #region IManager
    public void Clean()
    {
        NewsData = null;
        newsKeys = null;
    }
    #endregion

    #region UIGroupCallback
    protected override void OnSwitch(bool active)
    {
        m_tableView.Switch(active);
        // Data is loaded only on the first activation after Clean.
        if (active && NewsData == null)
        {
            Reload();
        }       

    }
    #endregion

    void Reload()
    {
        NewsData = GameFlow.Instance.NewsData;
        newsKeys = new List<string>(NewsData.Keys);

        // Keys are parsed as integers and sorted in descending order, so "3", "12", "7" become 12,
        // 7, 3. A non-numeric key makes int.Parse throw.
        newsKeys.Sort((x, y) =>
        {
            int xi = int.Parse(x);
            int yi = int.Parse(y);
            return yi.CompareTo(xi);
        });

        m_tableView.dataSource = this;
        m_tableView.ReloadData();
    }

    #region ITableViewDataSource
    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        return newsKeys.Count;
    }
    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        Dictionary<string, object> dic = NewsData[newsKeys[row]] as Dictionary<string, object>;
        // Row height is the content text laid out with textSample's settings at scale 1, plus a
        // fixed padding of 135.
        TextGenerationSettings setting = textSample.GetGenerationSettings(textSample.rectTransform.rect.size);
        setting.scaleFactor = 1;

        float height = textSample.cachedTextGeneratorForLayout.GetPreferredHeight(dic["content"] as string, setting);
        return height + 20 + 115;
    }
    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        string key = newsKeys[row];
        // The news key itself serves as the reuse identifier.
        NewsCell cell = tableView.GetReusableCell(key) as NewsCell;
        if (cell == null)
        {
            cell = GameObject.Instantiate<NewsCell>(m_cellPrefab);
            cell.gameObject.SetActive(true);
        }

        cell.Show(key, NewsData[newsKeys[row]] as Dictionary<string, object>);        

        return cell;
    }
    #endregion
}
