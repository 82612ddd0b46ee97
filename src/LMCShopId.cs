/*
 * Holds six shop entry codes, 1 to 6, each distinct.
 */
using UnityEngine;

public class LMCShopId
{
	public const int Shop_Nhan_Sam = 1;
	public const int Shop_Than_Hanh = 2;
	public const int Shop_Thuoc_Doc = 3;
	public const int Shop_Dong_Ho_Cat = 4;
	public const int Shop_CL_Nhan_Sam = 5;
	public const int Shop_CL_Co_Vu = 6;
}
