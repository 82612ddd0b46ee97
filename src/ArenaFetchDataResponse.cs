/*
 * After the base decode, slot 0 of a successful reply is kept undecoded as a MsgDecode in Data.
 */
using UnityEngine;

public class ArenaFetchDataResponse : MsgReceiveResponse {
	
	public const int _DATA = 0;

	public ArenaFetchDataResponse () : base () {}

	public MsgDecode Data {
		get;
		private set;
	}

	public override void DecodeMsg (MsgDecode de)
	{
		base.DecodeMsg (de);
		if (Success) {
			Data = de.getBinary(_DATA);
		}
	}

}
