/*
 * Holds eight title codes numbered 1 to 8 in declaration order.
 */
using UnityEngine;

public class LMCTitleId
{
	public const int NGUYEN_SOAI = 1;
	public const int PHO_SOAI = 2;
	public const int TIEN_PHONG = 3;
	public const int TA_QUAN = 4;
	public const int HUU_QUAN = 5;
	public const int HAU_VIEN = 6;
	public const int DO_DOC = 7;
	public const int TUONG = 8;
}
