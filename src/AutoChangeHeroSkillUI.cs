/*
 * Re-rolls a hero's skill through repeated server requests until it equals the skill picked in a
 * dropdown, listing every roll and its cash cost in a table view. Show fills the dropdown and
 * allSkillIds in the same order, so a dropdown index reads the matching id. DoIt starts or stops
 * the AutoSpin coroutine. AutoSpin keeps one request in flight, waits two seconds after each
 * success, and stops on a match, after 30 rolls, on a failed request, on a cash shortage, or when
 * DoIt stops it.
 */
using System.Collections;
using System.Collections.Generic;
using Tacticsoft;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AutoChangeHeroSkillUI : UIController, ITableViewDataSource
{
    public Image currentSkillIcon;
    public TextMeshProUGUI currentSkillName;
    public Image selectedSkillIcon;
    public TMP_Dropdown selectedSkillFilter;
    public TableView m_tableView;
    public TableViewCell m_cellPrefab;
    public TextMeshProUGUI btnActionName;

    private DialogAnim dialogAnim;

    private bool isRunning = false;
    private HeroModel _hero;

    private List<int> allSkillIds = new List<int>();
    private List<int> resultSkills = new List<int>();
    /// <summary>
    /// Cash spent per roll, read by row alongside resultSkills. An entry is added before each
    /// request is sent, while resultSkills grows only on a successful response.
    /// </summary>
    private List<int> costUsedCash = new List<int>();

    public void Show(HeroModel hero, System.Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        _hero = hero;

        List<string> skillFilter = new List<string>();
        for(int i = 1; i <= 46; i++)
        {
            // Ids that pass this test get no dropdown entry; every other id is added to both lists
            // at the same position.
            if(i == 36 || i == 39 || i == 40 || i == 37 || i == 40 || i == 41 || i == 46)
            {
                continue;
            }
            else
            {
                allSkillIds.Add(i);
                skillFilter.Add(SkillOfHeroInfo.mapInfo[i].Name);
            }
        }
        selectedSkillFilter.ClearOptions();
        selectedSkillFilter.AddOptions(skillFilter);
        RefreshSelected();
        RefreshCurrent();

        m_tableView.dataSource = this;
        RefreshResults();
    }

    public void DoIt()
    {
        // When idle and the hero already has the chosen skill, the button closes the dialog
        // instead of starting.
        if(!isRunning && DataHelper.IsSameSkill(_hero.KyNang.Id, allSkillIds[selectedSkillFilter.value]))
        {
            dialogAnim.Close();
            return;
        }
        // A second press while running clears isRunning, and the AutoSpin loop sees that on its
        // next frame.
        isRunning = !isRunning;
        RefreshAction();
        if(isRunning) StartCoroutine(AutoSpin());
    }
    public void OnFilterValueChanged()
    {
        RefreshSelected();
    }

    private void RefreshAction(bool notEnoughCash = false)
    {
        btnActionName.text = !isRunning ? TextData.getClientText(449) : TextData.getClientText(450);
        selectedSkillFilter.interactable = !isRunning;
        if(!isRunning)
        {
            // When idle, the label changes to another text if cash ran out or the skill already
            // matches.
            if(notEnoughCash || DataHelper.IsSameSkill(_hero.KyNang.Id, allSkillIds[selectedSkillFilter.value]))
            {
                btnActionName.text = TextData.getClientText(86);
            }
        }
    }
    private void RefreshSelected()
    {
        selectedSkillIcon.sprite = UIHelper.GetSkillIcon(allSkillIds[selectedSkillFilter.value]);
        RefreshAction();
    }
    private void RefreshCurrent()
    {
        currentSkillIcon.sprite = UIHelper.GetSkillIcon(_hero.KyNang.Id);
        UIHelper.SetHeroSkill(currentSkillName, _hero);
    }
    private void RefreshResults()
    {
        m_tableView.ReloadAtScroll(1);
    }
    private IEnumerator AutoSpin()
    {
        bool refreshSkill = true;
        ClientModel client = GameFlow.Instance.ClientModel;
        float shouldRefresh = 0;
        int refreshCount = 0;
        bool notEnoughCash = false;
        while(isRunning && !DataHelper.IsSameSkill(_hero.KyNang.Id, allSkillIds[selectedSkillFilter.value]) && refreshCount < 30)
        {
            // refreshSkill blocks a new request until the previous response arrives, and no
            // request is sent before the time held in shouldRefresh.
            if(refreshSkill && shouldRefresh < Time.time)
            {
                refreshSkill = false;
                var price = client.GetPrice(8);
                var ideaItemCount = client.Inventory.GetItemCount(56);
                // Holding any of inventory item 56 makes the roll free, which also skips the cash
                // check below.
                if(ideaItemCount > 0)
                {
                    price = 0;
                }
                if(price > 0 && client.GameModel.Cash < price)
                {
                    notEnoughCash = true;
                    isRunning = false;
                    RefreshAction();
                }
                else
                {
                    costUsedCash.Add(price);
                    // Counts requests sent, which caps a run at 30.
                    refreshCount++;
                    GameFlow.Instance.NET_ChangeHeroSkill(_hero.Id, price, (response) =>
                    {
                        if(response.Success)
                        {
                            resultSkills.Add(response.NewSkillId);
                            RefreshCurrent();
                            RefreshResults();
                            refreshSkill = true;
                            shouldRefresh = Time.time + 2;
                        }
                        else
                        {
                            isRunning = false;
                            RefreshAction();
                        }
                    }, false);
                }
            }
            yield return null;
        }
        // Reached on a match, at the cap, on a stop or on a failure; the shortage message appears
        // only when cash ran out.
        isRunning = false;
        RefreshAction(notEnoughCash);
        if(notEnoughCash)
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(452), TextData.getClientText(453), null);
        }
    }

    #region TableView
    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        return resultSkills.Count;
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        return (m_cellPrefab.transform as RectTransform).rect.height;
    }
    
    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        TableViewCell cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier);
        if(cell == null)
        {
            cell = TableViewCell.Instantiate(m_cellPrefab);
            cell.gameObject.SetActive(true);
        }
        // Row 0 is shown as "1.", with the skill name from resultSkills and the cost from
        // costUsedCash at the same row.
        cell.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = string.Format("{0}. {1}", row + 1, TextData.getClientText(451, SkillOfHeroInfo.mapInfo[resultSkills[row]].Name, costUsedCash[row]));
        return cell;
    }
	#endregion

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
}
