/*
 * Result dialog for a seal enchant attempt. Show fills the level labels, colours and seal cell at
 * once. The content panel and the success or failure effect are switched on only by ShowResult,
 * which Show hands to animEvent.
 */
using UnityEngine;
using UnityEngine.UI;

public class SealEnchantResultUI : UIController
{
    public GameObject objContent;
    public GameObject objEffectSuccess;
    public GameObject objEffectFailed;
    public EnchantSealAnimEvent animEvent;
    public Image arrow;
    public TMPro.TextMeshProUGUI levelOld;
    public TMPro.TextMeshProUGUI levelNew;
    public EquipmentCellUI cellEquip;

    private bool _isSuccess;
    private DialogAnim dialogAnim;

    public void Show(Equipment equip, int heroId, bool isSuccess, int levelFrom, int levelTo, System.Action onClose)
    {
        dialogAnim.PlayShow(onClose);

        arrow.color = isSuccess ? Color.white : Color.red;
        this._isSuccess = isSuccess;
        levelOld.text = string.Format("+{0}", levelFrom);
        levelNew.text = string.Format("+{0}", levelTo);
        levelNew.color = UIHelper.ToColor(isSuccess ? (uint)0x00B050FF  // 0, 176, 80
            : (uint)0xC00000FF); // 192, 0, 0
        // With heroId 0 the kingdom passed to the cell is 0.
        cellEquip.ShowSeal(equip, heroId != 0 ? HeroInfo.mapInfo[heroId].Kingdom : 0, false);

        animEvent.Init(ShowResult);
    }

    void ShowResult()
    {
        objContent.SetActive(true);
        // Exactly one of the two effects is active, chosen by the outcome stored in Show.
        objEffectSuccess.SetActive(_isSuccess);
        objEffectFailed.SetActive(!_isSuccess);
    }

    public void Confirm()
    {
        dialogAnim.Close();
    }

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
}
