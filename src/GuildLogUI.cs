/*
 * Builds the guild log dialog text by joining the formatted log lines, highest index first, one
 * entry per line.
 */
using System.Text;
using UnityEngine;

public class GuildLogUI : UIController
{
    public TMPro.TextMeshProUGUI content;

	private DialogAnim dialogAnim;
	public void Show(SyncArrayPrimive<string> logs, System.Action onClose)
	{
		dialogAnim.PlayShow (onClose);

		StringBuilder builder = new StringBuilder ();
		int count = logs.Count;
		for (int i = count - 1; i >= 0; i--) {
			builder.Append (UIHelper.GuildLogLineContent (logs[i]));
			builder.AppendLine ();
		}

		// Drops the last character, which belongs to the line break appended after the final
		// entry.
		if (builder.Length > 0) {
			builder.Remove (builder.Length - 1, 1);
		}

		this.content.text = builder.ToString ();
	}
		
	void Awake()
	{
		dialogAnim = GetComponent<DialogAnim> ();
	}
}
