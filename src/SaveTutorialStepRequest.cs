/// <summary>
/// Passes code 65 and the encoder to Request. BSK.STEP maps to slot 0.
/// </summary>
public class SaveTutorialStepRequest : Request
{
	public const int _STEP = 0;

	public enum BSK
	{
		STEP = _STEP,
	}

	public SaveTutorialStepRequest(FBEncode en)
		: base(65, en)
	{
	}
}
