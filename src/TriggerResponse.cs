/*
 * Decodes a single int from key 1 into CoLoaFlagIcon, and only when Success is true.
 */
using UnityEngine;

public class TriggerResponse : MsgReceiveResponse
{
	private const int _TRIGGER_ID = 0;
    private const int _COLOA_FLAG_ICON = 1;

	public TriggerResponse()
	{
	
		
	}

	
    public int CoLoaFlagIcon { get; private set; }
	
	
	public override void DecodeMsg(MsgDecode de)
	{

        if (Success)
        {

            CoLoaFlagIcon = de.getInt(_COLOA_FLAG_ICON);
        }
	}
}
