/*
 * A list row for one private conversation, showing the channel's name, an unread marker and a
 * selected look.
 */
using UnityEngine;
using UnityEngine.UI;

using System;

using Tacticsoft;
using TMPro;

public class ChatPrivateRow : TableViewCell
{
	public TextMeshProUGUI userName;
	public GameObject objNew;

	public Image background;

	public int Index { get; private set; }

	public void Show(int index, string name, bool isNew, bool selected)
	{
		Index = index;
		userName.text = name;
		SetNew(isNew);
		SetSelected(selected);
	}

	/// <summary>
	/// These are shared by every row and assigned by ChatUI.Show before the list is loaded.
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
		userName.color = isSelected ? colorSelected : colorNormal;
		background.sprite = isSelected ? sprSelected : sprNormal;
	}
}
