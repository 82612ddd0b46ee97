/*
 * Holds distinct item handler codes numbered 1 through 27 with no gaps.
 */
using UnityEngine;

public class ItemUserHandlerId
{
	/// <summary>
	/// Nothing in the shown loaders checks a handler int read from data against these values, so an
	/// unlisted code passes through unchanged. A new code needs a value not already used, such as
	/// 28.
	/// </summary>
	public  const int ItemGainVipEXP =1;
	public  const int ItemGainVipLevel =2;
	public  const int ItemActiveVip =3;
	public  const int ItemGemChestLv3 = 4;
	public  const int ItemGemChestLv5 = 5;
	public  const int ItemChienPhapPack = 6;
	public  const int ItemMuuLuocPack = 7;
	public  const int ItemBiKipChienPhap =8;
	public  const int ItemBiKipMuuLuoc = 9;
	public  const int ItemGainHeroExp = 10;
	public  const int ItemGainHeroSkillExp = 11;
	public  const int Item_Ruong_Dao_Tac = 12;
	public  const int Item_Ruong_Phien_Loan = 13;
	public  const int Item_Ruong_Cong_Huan_Vang = 14;
	public  const int Item_Ruong_Cong_Huan_Bac = 15;
	public  const int Item_Ruong_Cong_Huan_Dong = 16;
	public  const int Item_Nhan_Sam = 17;
	public  const int Item_Than_Hanh = 18;
	public  const int Item_Thuoc_Doc = 19;
	public  const int Item_Dong_Ho_Cat = 20;
	public  const int Item_Ruong_Thanh_Dam = 21;
	public  const int Item_Reduce_Cooldown = 22;
	public  const int Item_Rename_Card = 23;
	public  const int Item_Xa_Tien = 24;
	public  const int Item_Bao_Ho = 25;
	public  const int Item_Co_Vu = 26;
	public  const int Item_CL_Nhan_Sam = 27;
}
