/*
 * Decodes a successful top-list reply: reads the data version, and when the top array is present
 * syncs it and sorts the entries by Power, highest first. When the array is null, TopData stays
 * null.
 */
using System;
using System.Collections.Generic;

public class CLPullTopResponse : MsgReceiveResponse
{
	public const int	_TOP_ARRAY = 0;
	public const int	_DATA_VERSION = 1;
							
	public CLPullTopResponse() : base ()
	{
	}

	public SyncArrayObject<ArenaTopElement> TopData
	{
		get;
		private set;
	}
	
	public int Version
	{
		get;
		private set;
	}
	
	public override void DecodeMsg (MsgDecode de)
	{
		if(Success)
		{
			Version = de.getInt(_DATA_VERSION);
			MsgDecode[] top = de.getArrayBinary(_TOP_ARRAY);
			if(top != null)
			{
				TopData = new SyncArrayObject<ArenaTopElement>();
				TopData.Sync(top);
				List<ArenaTopElement> list = TopData.OriginalValues;
				// Comparing y to x gives descending order: Powers 5, 9, 2 become 9, 5, 2.
				list.Sort((ArenaTopElement x, ArenaTopElement y) => {
					return y.Power.CompareTo(x.Power);
				});
			}
		}
	}
}
