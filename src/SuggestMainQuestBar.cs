using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Quest suggestion bar on the home screen. A newbie quest shows the guide button, a main quest
/// the button that opens the quest list.
/// </summary>
public class SuggestMainQuestBar : MonoBehaviour
{
    public Image questIcon;
    public TextMeshProUGUI detail;
    public TextMeshProUGUI progress;
    public GameObject objNewbieGuide;
    public GameObject objMainQuest;

    public void ShowQuest(QuestAction questAction)
    {
        QuestInfo info = QuestInfo.mapInfo[questAction.QuestId];
        ShowQuest(questAction.QuestId, info.Name, string.Format("{0}/{1}", questAction.Done, questAction.Need), false);
    }

    /// <summary>
    /// Quest id 0 (the newbie quests) takes the icon of type 0, as in the quest list.
    /// </summary>
    public void ShowQuest(int questId, string detail, string progress, bool isNewbie)
    {
        questIcon.sprite = UIHelper.GetMainQuestIcon(questId > 0 ? QuestInfo.mapInfo[questId].Action : 0);
        this.detail.text = detail;
        this.progress.text = progress;
        objNewbieGuide.SetActive(isNewbie);
        objMainQuest.SetActive(!isNewbie);
    }
}
