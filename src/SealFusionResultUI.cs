/// <summary>
/// Result dialog after a seal fusion: shows the fused seal, with its owner's kingdom or 0 when
/// heroId is not positive, and the seal's maximum level.
/// </summary>
public class SealFusionResultUI : UIController
{
    public EquipmentCellUI equipCell;
    public TMPro.TextMeshProUGUI maxLevel;

    private DialogAnim dialogAnim;

    public void Show(Equipment equipment, int heroId, System.Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        equipCell.ShowSeal(equipment, heroId <= 0 ? 0 : HeroInfo.mapInfo[heroId].Kingdom, false);
        int sealLevelMax = DataHelper.SealLevelMax(equipment);
        maxLevel.text = sealLevelMax.ToString();
    }

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
}
