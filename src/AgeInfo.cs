using System.Collections.Generic;

public class AgeId

{
	public const int Age_BinhThuong = 1;
	public const int Age_Gia = 2;
	public const int Age_Yeu = 3;
	public const int Age_Died = 4;
}

public class AgeInfo
{
	public int id;	//ID Ages
	public int Effect;	//Chi số (%) tác động lên xác suất
	public int Min;	//Số tuổi thấp nhất
	public int Max;	//Số tuổi cao nhất

	// Config file name: AgeInfo.xml;

	public static Dictionary<int, AgeInfo> mapInfo;
	public static string GetFilename()
	{
		return "AgeInfo";
	}

	/// <summary>
	/// Replaces the whole table and reads records until the stream is exhausted. A repeated id
	/// overwrites the earlier record.
	/// </summary>
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, AgeInfo>();

		while (data.available() > 0) 
		{
			int _id = data.ReadInt32BE();
			mapInfo[_id] = Read(_id, data);
		}
	}

	/// <summary>
	/// After the id come three big-endian int32 values in this order.
	/// </summary>
	public static AgeInfo Read(int id, WagBinaryReader input)
	{
		AgeInfo item = new AgeInfo();
		 item.id = id;
		 item.Effect = input.ReadInt32BE();
		 item.Min = input.ReadInt32BE();
		 item.Max = input.ReadInt32BE();
		 return item;
	}

}
