/*
 * A chat message cell whose height is set by the caller and whose hyperlink clicks go to a shared
 * handler.
 */
using UnityEngine;
using Tacticsoft;
using TMPro;

using System;

public class ChatLine : TableViewCell
{
	public TextMeshProHyperLink textLine;

	public int Index { get; private set; }
    [SerializeField]
	private float contentHeight;
    /// <summary>
    /// Cells are pooled by rounded-up height, so 41.2 gives "42". A cell is reused only for rows of
    /// that same height.
    /// </summary>
    public override string reuseIdentifier
    {
        get
        {
            return Mathf.CeilToInt(contentHeight).ToString();
        }
    }

    public void Show(int index, float h, string content, TextMeshProHyperLink.HrefClickEvent clickHREF = null)
	{
		Index = index;
        
        contentHeight = h;

        textLine.onHrefClick = clickHREF;
        textLine.text = content;
        Vector2 runSz = textLine.rectTransform.sizeDelta;
        runSz.y = h;
        textLine.rectTransform.sizeDelta = runSz;
	}
}
