/*
 * Table row for one war log entry. It passes the log to its text widget and remembers its row
 * index for later report lookups.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;


public class GuildWarLogRow : TableViewCell
{
	public LMCLogText logText;
	public GameObject objReport;
	public GameObject objReplay;
	
	public int Index
	{
		get; private set;
	}

	public void Show(int index, LMCLog logData, int myGuildId, LMCLogDataSource logSource)
	{
		Index = index;
		logText.Show(logData, myGuildId, logSource);
		// The report and replay buttons hide together when AtkText is 5 or DefText is 6.
		bool hasReport = (logData.AtkText != 5 && logData.DefText != 0x06);
		objReport.SetActive(hasReport);
		objReplay.SetActive(hasReport);
	}


}
