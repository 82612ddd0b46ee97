/// <summary>
/// Socket numbers 1 to 3; no constant uses 0.
/// </summary>
public class GemSocketId
{
	public const int socket_1 = 1;
	public const int socket_2 = 2;
	public const int socket_3 = 3;
}
