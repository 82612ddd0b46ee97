/// <summary>
/// Request with command 37 keying only a research id.
/// </summary>
public class ResearchFinishedRequest : Request
{
	public const int	_RESEARCH_ID = 0;
	
	public ResearchFinishedRequest (FBEncode en) : base (37, en)
	{
	}

}
