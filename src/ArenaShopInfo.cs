using System.Collections.Generic;
using System.Text;

public class ArenaShopId

{
	public const int Shop_Arena_Coin_1 = 1;	//An Thạch
	public const int Shop_Arena_Coin_2 = 2;	//TinhThiet
	public const int Shop_An_Thach_1 = 3;	//An Thạch khu 1
	public const int Shop_An_Thach_2 = 4;	//An Thạch
	public const int Shop_Cuong_Hoa_Thach_1 = 5;	//Cuồng Hoa Thạch 1
	public const int Shop_Cuong_Hoa_Thach_2 = 6;	//Cuồng Hoa Thạch
	public const int Shop_Tinh_Thiet_1 = 7;	//Tinh Thiết 1
	public const int Shop_Tinh_Thiet_2 = 8;	//Tinh Thiết 2
	public const int Shop_Bua_Binh_An = 9;	//Bình An Phù
	public const int Shop_Bach_Ho = 10;	//Bạch Hổ
	public const int Shop_Thanh_Long = 11;	//Thanh Long
	public const int Shop_Chu_Tuoc = 12;	//Chu Tước
	public const int Shop_Huyen_Vu = 13;	//Huyền Vũ
}

public class ArenaShopInfo
{
	public int id;	//ID shop
	public string Name;	//Tên nhóm vật phẩm
	public int[] Reward;	//Item ID
	public int Max;	//Giới hạn số lần đổi phần thưởng
	public int NeedResType;	//Loại tài nguyên cần dùng để đổi phần thưởng
	public int NeedResQuantity;	//Số lượng tài nguyên tương ứng cần dùng để đổi
	public int Report;	//Vật phẩm cho ảnh chiến bào
	public int ReportCoin;	//Tài nguyên thưởng cho ảnh chiến báo

	// Config file name: ArenaShopInfo.xml;

	public static Dictionary<int, ArenaShopInfo> mapInfo;
	public static string GetFilename()
	{
		return "ArenaShopInfo";
	}

	/// <summary>
	/// Rebuilds the table from scratch. Duplicate ids overwrite earlier entries.
	/// </summary>
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, ArenaShopInfo>();

		while (data.available() > 0) 
		{
			int _id = data.ReadInt32BE();
			mapInfo[_id] = Read(_id, data);
		}
	}

	/// <summary>
	/// Layout after the id: a name string, a reward id array, then five big-endian int32 values in
	/// the order below.
	/// </summary>
	public static ArenaShopInfo Read(int id, WagBinaryReader input)
	{
		ArenaShopInfo item = new ArenaShopInfo();
		 item.id = id;
		 item.Name = ReadString(input);
		 item.Reward = ReadArrayInt(input);
		 item.Max = input.ReadInt32BE();
		 item.NeedResType = input.ReadInt32BE();
		 item.NeedResQuantity = input.ReadInt32BE();
		 item.Report = input.ReadInt32BE();
		 item.ReportCoin = input.ReadInt32BE();
		 return item;
	}

	/// <summary>
	/// A one-byte count is followed by that many int32 values. A Reward with no entries is stored
	/// as null, not as an empty array.
	/// </summary>
	private static int[] ReadArrayInt(WagBinaryReader input){
		int length = input.ReadByte();
		if(length == 0){
			return null;
		}
		int[] array = new int[length];
		for (int i = 0; i < length; i++) {
			array[i] = input.ReadInt32BE();
		}
		return array;
	}
	/// <summary>
	/// A two-byte count is followed by UTF-8 bytes. A count of zero or less yields an empty string.
	/// </summary>
	private static string ReadString(WagBinaryReader input){
		int length = input.ReadInt16BE ();
		if (length <= 0) {
			return string.Empty;
		}
		byte[] strBytes = input.ReadBytes (length);
		return Encoding.UTF8.GetString (strBytes, 0, strBytes.Length);
	}

	
}
