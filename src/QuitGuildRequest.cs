/// <summary>
/// Request with command 98 that defines no keys of its own.
/// </summary>
public class QuitGuildRequest : Request
{
	public QuitGuildRequest(FBEncode en): base(98,en) {}
}
