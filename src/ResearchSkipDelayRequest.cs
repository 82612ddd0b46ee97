/// <summary>
/// Request with command 38 keying a research id and a cash cost.
/// </summary>
public class ResearchSkipDelayRequest : Request
{
	public const int	_RESEARCH_ID = 0;
	public const int	_COST_CASH = 1;
	
	public ResearchSkipDelayRequest (FBEncode en) : base (38, en)
	{
	}

}
