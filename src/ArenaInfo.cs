using System.Collections.Generic;
using System.Text;

public class ArenaId

{
	public const int ARENA_LIGHT = 1;	//ARENA_LIGHT
	public const int ARENA_MIDDLE = 2;	//ARENA_MIDDLE
}

public class ArenaInfo
{
	public int id;	//ID
	public int[] RequireLevel;	//CẤp cần thiết (phải tham gia trận trước trước sau khi hoàn thành tự đông vào trận sau)
	public int[] RegisterStart;	//Thời gian bắt đầu đăng ký (h)
	public int[] RegisterStop;	//Thời gian kết thúc đăng ký
	public int[] WarningEndRegister;	//Thời gian cảnh báo sắp kết thúc đăng ký (h)
	public int[] InitTime;	//Thời gian công bố kết quả vòng 64 (h)
	public int[] WarningStart;	//Thời gian cảnh báo trước khi bắt đầu thi đấu (h)
	public int[] Round_32;	//Thời gian thi đấu vòng 32 (h)
	public int[] Round_16;	//Thời gian thi đấu vòng 16 (h)
	public int[] Round_8;	//Thời gian thi đấu vòng 8 (h)
	public int[] Round_4;	//Thời gian thi đấu vòng 4 (h)
	public int[] Round_2;	//Thời gian thi đấu vòng 2 (h)
	public int[] CoinReward;	//Phần thưởng cho mỗi vòng (vòng đc thưởng phải tham gia, chết ở vòng trước vẫn đc thưởng vòng sau)
	public int[] VoteBonusPercent;	//Phần trăm nhân phần thưởng nếu cược đúng
	public int[] Round_64;
	public int RequirePower;	//Sức chiến đấu cần thiết
	public string Name;	//Tên

	// Config file name: ArenaInfo.xml;

	public static Dictionary<int, ArenaInfo> mapInfo;
	public static string GetFilename()
	{
		return "ArenaInfo";
	}

	/// <summary>
	/// Replaces the whole table. A repeated id keeps only the last record read.
	/// </summary>
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, ArenaInfo>();

		while (data.available() > 0) 
		{
			int _id = data.ReadInt32BE();
			mapInfo[_id] = Read(_id, data);
		}
	}

	/// <summary>
	/// The read order defines the record layout. Round_64 comes after VoteBonusPercent, not beside
	/// the other rounds, so moving it would shift every later field.
	/// </summary>
	public static ArenaInfo Read(int id, WagBinaryReader input)
	{
		ArenaInfo item = new ArenaInfo();
		 item.id = id;
		 item.RequireLevel = ReadArrayInt(input);
		 item.RegisterStart = ReadArrayInt(input);
		 item.RegisterStop = ReadArrayInt(input);
		 item.WarningEndRegister = ReadArrayInt(input);
		 item.InitTime = ReadArrayInt(input);
		 item.WarningStart = ReadArrayInt(input);
		 item.Round_32 = ReadArrayInt(input);
		 item.Round_16 = ReadArrayInt(input);
		 item.Round_8 = ReadArrayInt(input);
		 item.Round_4 = ReadArrayInt(input);
		 item.Round_2 = ReadArrayInt(input);
		 item.CoinReward = ReadArrayInt(input);
		 item.VoteBonusPercent = ReadArrayInt(input);
		 item.Round_64 = ReadArrayInt(input);
		 item.RequirePower = input.ReadInt32BE();
		 item.Name = ReadString(input);
		 return item;
	}
	/// <summary>
	/// The length prefix is a single byte. A length of zero returns null rather than an empty
	/// array, so callers must check for null.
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
	private static string ReadString(WagBinaryReader input){
		// A two-byte big-endian byte count is followed by UTF-8 bytes. A zero or negative count
		// returns an empty string and consumes nothing more.
		int length = input.ReadInt16BE ();
		if (length <= 0) {
			return string.Empty;
		}
		byte[] strBytes = input.ReadBytes (length);
		return Encoding.UTF8.GetString (strBytes, 0, strBytes.Length);
	}

	
}
