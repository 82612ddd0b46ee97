/// <summary>
/// Request with command 259 keying a script id and a session id.
/// </summary>
public class CLPullScriptRequest : Request
{
	public const int	SCRIPT_ID = 0;
	public const int	SESSION_ID = 1;
	
	public CLPullScriptRequest(FBEncode en): base(259,en) {}
}
