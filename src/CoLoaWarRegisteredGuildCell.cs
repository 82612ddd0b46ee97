/*
 * Table cell for one registered guild: icon, name in 《》 brackets, formatted power and attack bonus
 * strength.
 */
using Tacticsoft;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utility;

public class CoLoaWarRegisteredGuildCell : TableViewCell
{

    public Image guildIcon;
    public TextMeshProUGUI guildName;
    public TextMeshProUGUI guildPower;
    public TextMeshProUGUI guildStrong;

    public void Show(GuildModel guildInfo)
    {
        guildIcon.sprite = UIHelper.GetGuildIcon(guildInfo.Icon);
        guildName.text = string.Format("《{0}》", guildInfo.Name);
        guildPower.text = StringHelper.FormatNumberDecimal(guildInfo.Power);
        // Uses the attack bonus, matching the player's own guild row in the registration dialog.
        guildStrong.text = StringHelper.FormatNumberDecimal(guildInfo.CoLoaBonusAtkStrong);
    }

}
