using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Table row for one spy center level. Level is the row index plus one and also serves as the reuse
/// identifier.
/// </summary>
public class SpyBenefitCell: Tacticsoft.TableViewCell
{
	public TMPro.TextMeshProUGUI spyLevel;
	public TMPro.TextMeshProUGUI description;
	public Image background;	

	public int Level
	{
		get; private set;
	}

	public override string reuseIdentifier
	{
		get
		{
			return Level.ToString();
		}
	}

	public void Show(int index, bool current, Sprite sprCurrent, Sprite sprNormal)
	{
		background.sprite = current ? sprCurrent : sprNormal;

		// The label's current text is the format template, so formatting runs only when the level
		// changes. Reusing a cell at the same level leaves its text as it is.
		if (this.Level != index + 1)
		{
			this.Level = index + 1;		
			
			var info = SpyCenterLevel.mapInfo[index + 1];		
			spyLevel.text = string.Format(spyLevel.text, this.Level, 
			                              Utility.StringHelper.FormatNumberDecimal(info.Point));		
			description.text = info.Des;
		}
	}
}
