/// <summary>
/// When the base decode succeeds, fills Members from the integer array in slot 0 and StartAt from
/// the long array in slot 1. The two arrays are read separately, so nothing here checks that their
/// lengths match.
/// </summary>
public class TDCFetchResponse : MsgReceiveResponse
{
	public const int NUM_OF_MEMBERS = 0;

	public const int START_AT = 1;

	public int[] Members
	{
		get;
		private set;
	}

	public long[] StartAt
	{
		get;
		private set;
	}

	public TDCFetchResponse()
	{
	}

	public override void DecodeMsg(MsgDecode de)
	{
		base.DecodeMsg(de);
		if (base.Success)
		{
			this.Members = de.getArrayInt(0);
			this.StartAt = de.getArrayLong(1);
		}
	}
}
