/*
TDC Room
*/
public class TDCRoomId
{
	/// <summary>
	/// Five room ids, numbered 1 through 5 in order.
	/// </summary>
	public const int TDC_Room_1 = 1;
	public const int TDC_Room_2 = 2;
	public const int TDC_Room_3 = 3;
	public const int TDC_Room_4 = 4;
	public const int TDC_Room_5 = 5;
}
