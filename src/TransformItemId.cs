/*
 * Integer codes 1 to 7 for transform items; the class holds only these constants and an empty
 * constructor.
 */
using UnityEngine;

public class TransformItemId
{
	public const int Tran_ItemGemChestLv3 = 1;
	public const int Tran_ItemGemChestLv5 = 2;
	public const int Tran_ItemChienPhapPack = 3;
	public const int Tran_ItemMuuLuocPack = 4;
	public const int Tran_ItemRandomGemLv5 = 5;
	public const int Tran_ItemCPMLPack = 6;
	public const int Tran_ItemRandomGemLv6 = 7;
	
	public TransformItemId()
	{}

};
