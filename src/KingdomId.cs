/*
 * Holds six kingdom codes, 1 to 6; code 6 is named NPC.
 */
using UnityEngine;

public class KingdomId
{
	public const int DINH_BO_LINH = 1;
	public const int KIEU_THUAN = 2;
	public const int DO_CANH_THAC = 3;
	public const int NGUYEN_SIEU = 4;
	public const int LA_DUONG = 5;
	public const int NPC = 6;
}
