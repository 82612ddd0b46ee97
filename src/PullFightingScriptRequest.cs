/// <summary>
/// Request with command 26 keying a script id and an attacker id.
/// </summary>
public class PullFightingScriptRequest : Request
{
	public const int	SCRIPT_ID = 0;
	public const int	ATTACKER_ID = 1;
	
	
	public PullFightingScriptRequest(FBEncode en): base(26,en) {}
}
