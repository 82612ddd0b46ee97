/*
 * A list row for one shared chat channel, showing the channel's name, an unread marker and a
 * selected look.
 */
using UnityEngine;
using UnityEngine.UI;

using Tacticsoft;
using TMPro;

public class ChatCommonChannelRow : TableViewCell
{
	public TextMeshProUGUI channleName;
	public GameObject objNew;
	public Image background;

	public int Index { get; private set; }

	public void Show(int channelId, string name, bool isNew, bool selected)
	{
		Index = channelId;
		channleName.text = name;
		SetNew(isNew);
		SetSelected(selected);
	}

	/// <summary>
	/// These are static, so every row shares one set. ChatUI.Show assigns them before the channel
	/// list is loaded.
	/// </summary>
	public static Color colorSelected;
	public static Color colorNormal;
	public static Sprite sprSelected;
	public static Sprite sprNormal;

	public void SetNew(bool isNew)
	{
		objNew.SetActive(isNew);
	}

	public void SetSelected(bool isSelected)
	{
		channleName.color = isSelected ? colorSelected : colorNormal;
		background.sprite = isSelected ? sprSelected : sprNormal;
	}
}
