/*
 * Table row that shows up to two forces side by side, each as a hero icon and a name, and keeps
 * the row index it was filled for.
 */
using UnityEngine;
using Tacticsoft;
using TMPro;
using UnityEngine.UI;

public class BattleTileForceRow : TableViewCell
{
    public RawImage leftImage;
    public TextMeshProUGUI leftName;

    public RawImage rightImage;
    public TextMeshProUGUI rightName;

    public int Index { get; private set; }

    public void Show(int index, string lName, int lIcon, string rName = null, int rIcon = 0)
    {
        Index = index;

        leftImage.texture = UIHelper.GetHeroIcon(lIcon);
        leftName.text = lName;

        // A right icon id of 0 or less hides the right half, for a row that holds a single force.
        rightImage.gameObject.SetActive(rIcon > 0);
        if (rIcon > 0)
        {
            rightImage.texture = UIHelper.GetHeroIcon(rIcon);
            rightName.text = rName;
        }
    }
}
