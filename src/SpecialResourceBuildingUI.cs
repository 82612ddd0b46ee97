/*
 * Dialog describing a castle special resource. Show picks the icon at resourceType - 1, so types
 * start at 1, and fills the text from CastleSpecialResourceInfo. Awake caches the DialogAnim that
 * Show and Close rely on.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialResourceBuildingUI : UIController {

	public Image building;
	public TMPro.TextMeshProUGUI title;
	public TMPro.TextMeshProUGUI description;
	public TMPro.TextMeshProUGUI bonus;
	public Sprite[] resourceIcons;

	private DialogAnim dialogAnim;
	
	public void Show(int resourceType, System.Action onClose)
	{
		dialogAnim.ShowInstantlyAndHideNoAnim(onClose);
		building.sprite = resourceIcons[resourceType - 1];
		building.SetNativeSize();

		var info = CastleSpecialResourceInfo.mapInfo[resourceType];
		title.text = info.Name.ToUpper();
		description.text = info.Description;
		bonus.text = info.Bonus;
	}
	
	public void Close()
	{
		dialogAnim.Close();
	}

	void Awake()
	{
		dialogAnim = GetComponent<DialogAnim>();
	}
}
