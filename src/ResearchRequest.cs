/// <summary>
/// Request with command 36 keying research type, position, id and cash cost.
/// </summary>
public class ResearchRequest : Request
{
	public const int	_RESEARCH_TYPE = 0;
	public const int	_RESEARCH_POS = 1;
	public const int	_RESEARCH_ID = 2;
	public const int	_COST_CASH = 3;

	public ResearchRequest (FBEncode en) : base (36, en)
	{
	}

}
