/*
 * Table cell for one news entry, reused by its own id, and Show skips refilling when the id
 * already matches. The dictionary must hold title and content strings and a long start time, which
 * is shown as a local date after a localized label.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class NewsCell : Tacticsoft.TableViewCell
{	
	public TextMeshProUGUI title;
	public TextMeshProUGUI date;
	public TextMeshProUGUI content;
	
	public override string reuseIdentifier { get { return Id; } }
	public string Id { get; private set; }
	
	public void Show(string id, Dictionary<string, object> news)
	{
		if (Id != id)
		{
			this.Id = id;
			this.title.text = news["title"] as string;
			this.content.text = news["content"] as string;
			long startTime = (long)news["start"];
			this.date.text = string.Format("{0} <i>{1}</i>", TextData.getClientText(326), UIHelper.LocalTime(startTime).ToString("dd/MM/yyyy"));
		}
	}
}
