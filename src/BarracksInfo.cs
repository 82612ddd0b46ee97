using System.Collections.Generic;
using System.Text;

public class BarracksInfo
{
	public int id;	//BarrackID
	public string Name;	//Tên doanh trại
	public int Level;	//Cấp độ doanh trại tương ứng
	public int HQLevel;	//Hoàng cung đạt cấp độ
	public int CostHoaCuong;	//Công nâng cấp, chi phí cuồng hỏa thạch
	public int CostGold;	//Công nâng cấp, chi phí vàng
	public int CostFood;	//Công nâng cấp, chi phí lương thực
	public int BuildTime;	//Thời gian xây dựng lại đối với doanh trại đã có
	public int SoLinhChieuMo;	//Số lượng tối đa binh linh
	public int NhietHuyetLuyenBinh;	//Số điểm nhiệt huyết luyện binh cộng thêm
	public int UnlockSoldierResearch;	//Nâng cấp doanh trại đó sẽ unclock nghiên cứu theo list sau

	// Config file name: BarracksInfo.xml;

	public static Dictionary<int, BarracksInfo> mapInfo;
	public static string GetFilename()
	{
		return "BarracksInfo";
	}

	/// <summary>
	/// Discards any previous table and reads until the data is exhausted. A repeated id keeps only
	/// the last record.
	/// </summary>
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, BarracksInfo>();

		while (data.available() > 0) 
		{
			int _id = data.ReadInt32BE();
			mapInfo[_id] = Read(_id, data);
		}
	}

	/// <summary>
	/// Layout after the id: a name string, then nine big-endian int32 values in exactly this order.
	/// Reordering them misreads every later field.
	/// </summary>
	public static BarracksInfo Read(int id, WagBinaryReader input)
	{
		BarracksInfo item = new BarracksInfo();
		 item.id = id;
		 item.Name = ReadString(input);
		 item.Level = input.ReadInt32BE();
		 item.HQLevel = input.ReadInt32BE();
		 item.CostHoaCuong = input.ReadInt32BE();
		 item.CostGold = input.ReadInt32BE();
		 item.CostFood = input.ReadInt32BE();
		 item.BuildTime = input.ReadInt32BE();
		 item.SoLinhChieuMo = input.ReadInt32BE();
		 item.NhietHuyetLuyenBinh = input.ReadInt32BE();
		 item.UnlockSoldierResearch = input.ReadInt32BE();
		 return item;
	}
	/// <summary>
	/// A two-byte big-endian length is followed by UTF-8 bytes. A length of zero or below gives an
	/// empty string and reads nothing more.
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
