/*
 * Ids for two groups of tactics, 1 to 12 and 13 to 24, numbered in one continuous sequence.
 */
using UnityEngine;
using System.Net.Sockets;

public class ChienPhapId
{
    // Chien Phap
    public const int CP_Mai_Phuc = 1;
    public const int CP_Bao_Vay = 2;
    public const int CP_Co_Thu = 3;
    public const int CP_Cam_Bay = 4;
    public const int CP_Du_Kich = 5;
    public const int CP_Cuong_Cong = 6;
    public const int CP_Danh_Up = 7;
    public const int CP_Giao_Dau = 8;
    public const int CP_Gia_Bai = 9;
    public const int CP_Ban_Tia = 10;
    public const int CP_Tra_Hang = 11;
    public const int CP_Khich_Le = 12;

    // Muu Luoc
    public const int ML_Pha_Hoai = 13;
    /// <summary>
    /// The second group continues at 13 instead of restarting at 1, so all 24 ids are distinct and
    /// a value of 12 or below falls in the first group.
    /// </summary>
    public const int ML_Xuyen_Tac = 14;
    public const int ML_Ly_Gian = 15;
    public const int ML_Gia_Mao = 16;
    public const int ML_Hoa_Cong = 17;
    public const int ML_Thuy_Cong = 18;
    public const int ML_Loi_Cong = 19;
    public const int ML_Nghi_Binh = 20;
    public const int ML_Nguyen_Rua = 21;
    public const int ML_Hon_Loan = 22;
    public const int ML_Khich_Tuong = 23;
    public const int ML_Mua_Chuoc = 24;
}
