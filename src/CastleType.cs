/*
 * Place types 1 to 21 for castles, plus five further types from 22 to 26.
 */
using UnityEngine;
using System.Net.Sockets;

public class CastleType
{
    /// <summary>
    /// Types 1 to 21 follow the same order as each 21-id block in CastleId, where an id equals
    /// blockIndex * 21 + this value; e.g. Co_Loa 17 matches dbl_Co_Loa 17 and kt_Co_Loa 38.
    /// </summary>
    public const int Phong_Chau = 1;
    public const int Tam_Dai = 2;
    public const int Tien_Du = 3;
    public const int Vu_Ninh = 4;
    public const int Hoi_Ho = 5;
    public const int Duong_Lam = 6;
    public const int Sieu_Loai = 7;
    public const int Tay_Phu_Liet = 8;
    public const int Te_Giang = 9;
    public const int Pu_Luong = 10;
    public const int Do_Dong_Giang = 11;
    public const int Dang_Chau = 12;
    public const int Bo_Hai_Khau = 13;
    public const int Binh_Kieu = 14;
    public const int Hoa_Lu = 15;
    public const int Ai_Chau = 16;
    public const int Co_Loa = 17;
    public const int Sa_Lang = 18;
    public const int Cao_Hun = 19;
    public const int Tu_Van = 20;
    public const int Nam_Vien = 21;

    /// <summary>
    /// Types after the 21 places mark castles that are not shown as places (DataHelper.IsCastleDisabled).
    /// </summary>
    public const int CHICH_DAO = 22;
    public const int CAU_THUC = 23;
    public const int THANH_CAO = 24;
    public const int RECOVERY = 25;
    public const int DISABLED = 26;
}
