/// <summary>
/// Fifteen title ids, consecutive from 1 to 15, held as integer constants; their numeric order
/// follows declaration order, so comparing values compares positions in this list.
/// </summary>
public class WarlordTitle
{
    public const int Anh_Hung_Ao_Vai = 1;
    public const int Sach_Truong = 2;
    public const int Hao_Truong = 3;
    public const int Bach_Ho = 4;
    public const int Tran_Quan = 5;
    public const int Tri_Huyen = 6;
    public const int Thien_Ho = 7;
    public const int Chau_Muc = 8;
    public const int Phu_Doan = 9;
    public const int Van_Ho = 10;
    public const int Tong_Linh = 11;
    public const int Chi_Huy_Su = 12;
    public const int De_Doc = 13;
    public const int Hoang_De = 14;
    public const int Thanh_De = 15;
}
