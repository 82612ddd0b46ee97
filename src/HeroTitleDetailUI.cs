/*
 * Shows the stat bonuses of a general title combined with a warlord title. Title 13 adds the
 * warlord's full strength, intelligence and soldier values and appends its name; other titles add
 * the warlord's single Bonus only to stats the general title already raises. Each bonus row is
 * hidden unless its total is positive.
 */
using UnityEngine;
using TMPro;

public class HeroTitleDetailUI : UIController
{
    public TextMeshProUGUI titleName;
    public TextMeshProUGUI bonusStr;
    public TextMeshProUGUI bonusInt;
    public TextMeshProUGUI bonusSoldiers;

    private DialogAnim dialogAnim;

    public void Show(int warlordTitle, int generalTitle, System.Action onClose)
    {
        dialogAnim.ShowInstantlyAndHideNoAnim(onClose);

        var wInfo = WarlordTitleInfo.mapInfo[warlordTitle];
        var gInfo = GeneralTitleInfo.mapInfo[generalTitle];

        int str = gInfo.Strength;
        int intel = gInfo.Intelligence;
        int soldiers = gInfo.Soldiers;

        UIHelper.SetHeroTitle(titleName, generalTitle);
        if (generalTitle == 13) //Chúa Công => Cả trí và dũng
        {
            titleName.text = string.Format("{0}- {1}", titleName.text, wInfo.Name);
            str += wInfo.Strength;
            intel += wInfo.Intelligence;
            soldiers += wInfo.Soldiers;
        }
        else 
        {
            // Example: general strength 5, intelligence 0 and warlord Bonus 2 give strength 7,
            // while intelligence stays 0 and its row is hidden.
            if (str > 0)
            {
                str += wInfo.Bonus;
            }
            if (intel > 0)
            {
                intel += wInfo.Bonus;
            }
            if (soldiers > 0)
            {
                soldiers += wInfo.Bonus;
            }
        }

        // The whole parent row is hidden, label included, so a zero or negative total shows
        // nothing.
        bonusStr.transform.parent.gameObject.SetActive(str > 0);
        if (str > 0)
        {
            bonusStr.text = string.Format("+{0}", str);
        }

        bonusInt.transform.parent.gameObject.SetActive(intel > 0);
        if (intel > 0)
        {
            bonusInt.text = string.Format("+{0}", intel);
        }

        bonusSoldiers.transform.parent.gameObject.SetActive(soldiers > 0);
        if (soldiers > 0)
        {
            bonusSoldiers.text = string.Format("+{0}", soldiers);
        }
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    private void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
}
