/*
 * Numbers castles 1 to 107: five blocks of 21, each listing the same places in the same order as
 * CastleType, then two single castles. Within the blocks id = blockIndex * 21 + placeType, so the
 * place type comes back as (id - 1) % 21 + 1 and the block as (id - 1) / 21; e.g. id 57 gives 56 %
 * 21 + 1 = 15, Hoa_Lu, in block 56 / 21 = 2.
 */
using UnityEngine;
using System.Net.Sockets;

public class CastleId
{
    /// <summary>
    /// Block 0 holds ids 1 to 21, equal to the place types themselves.
    /// </summary>
    public const int dbl_Phong_Chau = 1;
    public const int dbl_Tam_Dai = 2;
    public const int dbl_Tien_Du = 3;
    public const int dbl_Vu_Ninh = 4;
    public const int dbl_Hoi_Ho = 5;
    public const int dbl_Duong_Lam = 6;
    public const int dbl_Sieu_Loai = 7;
    public const int dbl_Tay_Phu_Liet = 8;
    public const int dbl_Te_Giang = 9;
    public const int dbl_Pu_Luong = 10;
    public const int dbl_Do_Dong_Giang = 11;
    public const int dbl_Dang_Chau = 12;
    public const int dbl_Bo_Hai_Khau = 13;
    public const int dbl_Binh_Kieu = 14;
    public const int dbl_Hoa_Lu = 15;
    public const int dbl_Ai_Chau = 16;
    public const int dbl_Co_Loa = 17;
    public const int dbl_Sa_Lang = 18;
    public const int dbl_Cao_Hun = 19;
    public const int dbl_Tu_Van = 20;
    public const int dbl_Nam_Vien = 21;

    /// <summary>
    /// Block 1 starts at 22 = 1 * 21 + 1; kt_Hoa_Lu is 21 + 15 = 36.
    /// </summary>
    public const int kt_Phong_Chau = 22;
    public const int kt_Tam_Dai = 23;
    public const int kt_Tien_Du = 24;
    public const int kt_Vu_Ninh = 25;
    public const int kt_Hoi_Ho = 26;
    public const int kt_Duong_Lam = 27;
    public const int kt_Sieu_Loai = 28;
    public const int kt_Tay_Phu_Liet = 29;
    public const int kt_Te_Giang = 30;
    public const int kt_Pu_Luong = 31;
    public const int kt_Do_Dong_Giang = 32;
    public const int kt_Dang_Chau = 33;
    public const int kt_Bo_Hai_Khau = 34;
    public const int kt_Binh_Kieu = 35;
    public const int kt_Hoa_Lu = 36;
    public const int kt_Ai_Chau = 37;
    public const int kt_Co_Loa = 38;
    public const int kt_Sa_Lang = 39;
    public const int kt_Cao_Hun = 40;
    public const int kt_Tu_Van = 41;
    public const int kt_Nam_Vien = 42;

    /// <summary>
    /// Block 2 starts at 43 = 2 * 21 + 1; dct_Hoa_Lu is 42 + 15 = 57.
    /// </summary>
    public const int dct_Phong_Chau = 43;
    public const int dct_Tam_Dai = 44;
    public const int dct_Tien_Du = 45;
    public const int dct_Vu_Ninh = 46;
    public const int dct_Hoi_Ho = 47;
    public const int dct_Duong_Lam = 48;
    public const int dct_Sieu_Loai = 49;
    public const int dct_Tay_Phu_Liet = 50;
    public const int dct_Te_Giang = 51;
    public const int dct_Pu_Luong = 52;
    public const int dct_Do_Dong_Giang = 53;
    public const int dct_Dang_Chau = 54;
    public const int dct_Bo_Hai_Khau = 55;
    public const int dct_Binh_Kieu = 56;
    public const int dct_Hoa_Lu = 57;
    public const int dct_Ai_Chau = 58;
    public const int dct_Co_Loa = 59;
    public const int dct_Sa_Lang = 60;
    public const int dct_Cao_Hun = 61;
    public const int dct_Tu_Van = 62;
    public const int dct_Nam_Vien = 63;

    /// <summary>
    /// Block 3 starts at 64 = 3 * 21 + 1.
    /// </summary>
    public const int ns_Phong_Chau = 64;
    public const int ns_Tam_Dai = 65;
    public const int ns_Tien_Du = 66;
    public const int ns_Vu_Ninh = 67;
    public const int ns_Hoi_Ho = 68;
    public const int ns_Duong_Lam = 69;
    public const int ns_Sieu_Loai = 70;
    public const int ns_Tay_Phu_Liet = 71;
    public const int ns_Te_Giang = 72;
    public const int ns_Pu_Luong = 73;
    public const int ns_Do_Dong_Giang = 74;
    public const int ns_Dang_Chau = 75;
    public const int ns_Bo_Hai_Khau = 76;
    public const int ns_Binh_Kieu = 77;
    public const int ns_Hoa_Lu = 78;
    public const int ns_Ai_Chau = 79;
    public const int ns_Co_Loa = 80;
    public const int ns_Sa_Lang = 81;
    public const int ns_Cao_Hun = 82;
    public const int ns_Tu_Van = 83;
    public const int ns_Nam_Vien = 84;

    /// <summary>
    /// Block 4 starts at 85; its last id, ld_Nam_Vien, is 4 * 21 + 21 = 105.
    /// </summary>
    public const int ld_Phong_Chau = 85;
    public const int ld_Tam_Dai = 86;
    public const int ld_Tien_Du = 87;
    public const int ld_Vu_Ninh = 88;
    public const int ld_Hoi_Ho = 89;
    public const int ld_Duong_Lam = 90;
    public const int ld_Sieu_Loai = 91;
    public const int ld_Tay_Phu_Liet = 92;
    public const int ld_Te_Giang = 93;
    public const int ld_Pu_Luong = 94;
    public const int ld_Do_Dong_Giang = 95;
    public const int ld_Dang_Chau = 96;
    public const int ld_Bo_Hai_Khau = 97;
    public const int ld_Binh_Kieu = 98;
    public const int ld_Hoa_Lu = 99;
    public const int ld_Ai_Chau = 100;
    public const int ld_Co_Loa = 101;
    public const int ld_Sa_Lang = 102;
    public const int ld_Cao_Hun = 103;
    public const int ld_Tu_Van = 104;
    public const int ld_Nam_Vien = 105;

    /// <summary>
    /// The block formula only holds for ids 1 to 105; applied to 106 and 107 it would give place
    /// types 1 and 2.
    /// </summary>
    public const int Main_Castle = 106;
    public const int Tutor_Castle = 107;
}
