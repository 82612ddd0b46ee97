/*
 * Loads game data tables from a WagBinaryReader into static dictionaries keyed by record id,
 * alongside plain integer id constants. EventInfo, EventRewardInfo and FarmInfo share one pattern:
 * ReadAll replaces the class's mapInfo with a new dictionary, then repeatedly reads an id with
 * ReadInt32BE and passes the reader to Read. Read pulls that record's fields in a fixed order,
 * using private helpers for length-prefixed strings and int arrays. The dictionaries stay null
 * until ReadAll runs, and nothing in the data marks where a record ends, so each Read must consume
 * exactly the bytes its record occupies.
 */
using System.Collections.Generic;
using System.Text;

public class EventInfo{
	/// <summary>
	/// These constants are evaluated from EventId members when compiled, so each one always equals
	/// its EventId counterpart.
	/// </summary>
	public const int EVENT_HO_TRO_TAN_THU = EventId.EVENT_HO_TRO_TAN_THU;
	public const int EVENT_THAN_GIA_TIEU_NGOC = EventId.EVENT_QUA_TIEU_NGOC;
	public const int EVENT_VIP = EventId.EVENT_VIP_REWARD;
	public const int EVENT_H_NAP_TOI = EventId.EVENT_LOGIN_REWARD;
	public const int EVENT_DIEM_DANH_TUAN = EventId.EVENT_QUA_DIEM_DANH_TUAN;
	public const int EVENT_TAI_NGO_KIM_TAI = EventId.EVENT_TAI_NGO;


	/// <summary>
	/// Set from the id that ReadAll read before calling Read, so it always matches the record's
	/// dictionary key.
	/// </summary>
	public int id;
	public string Name;
	public int HideInEventList;
	public int Priority;
	/// <summary>
	/// Null rather than an empty array when the stored count is zero, so code reading it must check
	/// for null.
	/// </summary>
	public int[] Rewards;
	public int GiftSource;

	/// <summary>
	/// Shared through the class rather than per instance. It is null until ReadAll runs, and each
	/// later ReadAll swaps in a new dictionary, so anything holding the old one keeps the old data.
	/// </summary>
	public static Dictionary<int, EventInfo> mapInfo;

	public static string GetFilename()
	{
		return "EventInfo";
	}

	/// <summary>
	/// Loops until the reader reports nothing available, so the input must hold only back-to-back
	/// id-plus-record pairs. Assigning through the indexer means a repeated id overwrites the
	/// earlier record, whereas Add would throw.
	/// </summary>
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, EventInfo>();
		while(data.available() > 0)
		{
			int id = data.ReadInt32BE();
			mapInfo[id] = Read(id, data);
		}
	}
	/// <summary>
	/// Fields are read in a fixed sequence: Name, HideInEventList, Priority, Rewards, GiftSource.
	/// For example, a record with an empty name and no rewards is a zero length, two ints, a zero
	/// count and one more int. Reordering these calls would misalign this field and every later
	/// record.
	/// </summary>
	public static EventInfo Read(int id, WagBinaryReader input)
	{
		EventInfo obj = new EventInfo();
		obj.id = id;
		obj.Name = readString(input);
		obj.HideInEventList = input.ReadInt32BE();
		obj.Priority = input.ReadInt32BE();
		obj.Rewards = readArrayInt(input);
		obj.GiftSource = input.ReadInt32BE();
		return obj;
	}

	/// <summary>
	/// Reads a count with one ReadByte call, then that many ReadInt32BE values. For example, count
	/// 3 followed by 5, 7, 9 yields {5, 7, 9}, while count 0 yields null and reads nothing further.
	/// </summary>
	private static int[] readArrayInt(WagBinaryReader input)
	{
		int l = input.ReadByte();
		if (l == 0)
			return null;
		int[] obj = new int[l];
		for (int i = 0; i < l; i++) {
			obj[i] = input.ReadInt32BE();
		}
		return obj;
	}

	/// <summary>
	/// The length comes from ReadInt16BE. Zero or negative returns string.Empty and consumes no
	/// more bytes, so a negative length behaves like zero. Otherwise exactly len bytes are decoded
	/// as UTF-8; because the length counts bytes, a string with multi-byte characters has fewer
	/// characters than len.
	/// </summary>
	private static string readString(WagBinaryReader input)
	{
		int len = input.ReadInt16BE();
		if (len <= 0)
			return string.Empty;
		 byte[] data = input.ReadBytes(len);
		  return System.Text.Encoding.UTF8.GetString(data,0,data.Length);
		}
}
/// <summary>
/// Plain id constants numbered 1 to 132 consecutively with no repeats. Nothing in this code links
/// them to EventRewardInfo.mapInfo keys.
/// </summary>
public class EventRewardId
{
	public const int Reward_Vip_1	=	1;
	public const int Reward_Vip_2	=	2;
	public const int Reward_Vip_3	=	3;
	public const int Reward_Vip_4	=	4;
	public const int Reward_Vip_5	=	5;
	public const int Reward_Vip_6	=	6;
	public const int Reward_Vip_7	=	7;
	public const int Reward_Vip_8	=	8;
	public const int Reward_Vip_9	=	9;
	public const int Reward_Vip_10	=	10;
	public const int Reward_Vip_11	=	11;
	public const int Reward_Vip_12	=	12;
	public const int Reward_Vip_13	=	13;
	public const int Reward_Vip_14	=	14;
	public const int Reward_Vip_15	=	15;
	public const int Reward_Login_1	=	16;
	public const int Reward_Login_2	=	17;
	public const int Reward_Login_3	=	18;
	public const int Reward_Login_4	=	19;
	public const int Reward_Login_5	=	20;
	public const int Reward_Login_6	=	21;
	public const int Reward_Login_7	=	22;
	public const int Reward_Purchase_1	=	23;
	public const int Reward_NewBie_1	=	24;
	public const int Reward_NewBie_2	=	25;
	public const int Reward_NewBie_3	=	26;
	public const int Reward_NewBie_4	=	27;
	public const int Reward_NewBie_5	=	28;
	public const int Reward_NewBie_6	=	29;
	public const int Reward_NewBie_7	=	30;
	public const int Reward_NewBie_8	=	31;
	public const int Reward_NewBie_9	=	32;
	public const int Reward_NewBie_10	=	33;
	public const int Reward_NewBie_11	=	34;
	public const int Reward_NewBie_12	=	35;
	public const int Reward_KSTL	=	36;
	public const int Reward_Tieu_Ngoc_1	=	37;
	public const int Reward_Tieu_Ngoc_2	=	38;
	public const int Reward_Attack_Win	=	39;
	public const int Reward_Defend_Win	=	40;
	public const int Reward_Sunday	=	41;
	public const int Reward_Monday	=	42;
	public const int Reward_Tuesday	=	43;
	public const int Reward_Wednesday	=	44;
	public const int Reward_Thursday	=	45;
	public const int Reward_Friday	=	46;
	public const int Reward_Saturday	=	47;
	public const int Reward_Nap_Thang	=	48;
	public const int Reward_Nap_Ngay_1	=	49;
	public const int Reward_Nap_Ngay_2	=	50;
	public const int Reward_Trang_Bi_Hoang_Kim_1	=	51;
	public const int Reward_Trang_Bi_Hoang_Kim_2	=	52;
	public const int Reward_Trang_Bi_Hoang_Kim_3	=	53;
	public const int Reward_Attack_Win_2	=	54;
	public const int Reward_Bao_Ngoc_Hang_Ngay_1	=	55;
	public const int Reward_Bao_Ngoc_Hang_Ngay_2	=	56;
	public const int Reward_KM_Tet_1	=	57;
	public const int Reward_KM_Tet_2	=	58;
	public const int Reward_Li_Xi_Tet_1	=	59;
	public const int Reward_3004_1	=	60;
	public const int Reward_3004_2	=	61;
	public const int Reward_3004_3	=	62;
	public const int Reward_3004_4	=	63;
	public const int Reward_He_Free	=	64;
	
	public const int Reward_He_100_Ngoc	=	65;
	public const int Reward_He_1000_Ngoc_1	=	66;
	public const int Reward_He_1000_Ngoc_2	=	67;
	public const int Reward_He_1000_Ngoc_3	=	68;
	public const int Reward_Tai_Ngo_Free	=	69;
	public const int Reward_Tai_Ngo_100_Ngoc	=	70;
	public const int Reward_Tai_Ngo_1000_Ngoc	=	71;
	public const int Reward_LTAH_1_Free	=	72;
	public const int Reward_LTAH_1_100_Ngoc	=	73;
	public const int Reward_LTAH_1_1000_Ngoc	=	74;
	public const int Reward_LTAH_2_Free	=	75;
	public const int Reward_LTAH_2_100_Ngoc	=	76;
	public const int Reward_LTAH_2_1000_Ngoc	=	77;
	public const int Reward_LTAH_3_Free	=	78;
	public const int Reward_LTAH_3_100_Ngoc	=	79;
	public const int Reward_LTAH_3_1000_Ngoc	=	80;
	public const int Reward_LTAH_4_Free	=	81;
	public const int Reward_LTAH_4_100_Ngoc	=	82;
	public const int Reward_LTAH_4_1000_Ngoc	=	83;
	public const int Reward_LTAH_5_Free	=	84;
	public const int Reward_LTAH_5_100_Ngoc	=	85;
	public const int Reward_LTAH_5_1000_Ngoc	=	86;
	public const int Reward_LTAH_6_Free	=	87;
	public const int Reward_LTAH_6_100_Ngoc	=	88;
	public const int Reward_LTAH_6_1000_Ngoc	=	89;
	public const int Reward_He1_Free	=	90;
	public const int Reward_He1_100_Ngoc	=	91;
	public const int Reward_He1_1000_Ngoc_1	=	92;
	public const int Reward_He1_1000_Ngoc_2	=	93;
	public const int Reward_He1_1000_Ngoc_3	=	94;
	public const int Reward_AnTin_Free	=	95;
	public const int Reward_AnTin_100	=	96;
	public const int Reward_AnTin_1000	=	97;

	public const int Reward_Trung_Thu_Free_1       =  98;
	public const int Reward_Trung_Thu_Free_2       =  99;
	public const int Reward_Trung_Thu_Free_3       =  100;
	public const int Reward_Trung_Thu_Free_4       =  101;
	public const int Reward_Trung_Thu_100          =  102;
	public const int Reward_Trung_Thu_1000         =  103;
	public const int Reward_Nov_2017_Free          =  104;
	public const int Reward_Nov_2017_100           =  105;
	public const int Reward_Nov_2017_1000          =  106;
	public const int Rewar_Dec_2017_1              =  107;
	public const int Rewar_Dec_2017_2              =  108;
	public const int Rewar_Dec_2017_3              =  109;
	public const int Rewar_Dec_2017_4              =  110;
	public const int Rewar_Dec_2017_5              =  111;
	public const int Reward_Jan_2018_1             =  112;
	public const int Reward_Jan_2018_2             =  113;
	public const int Reward_Jan_2018_3             =  114;
	public const int Reward_Jan_2018_4             =  115;
	public const int Reward_Jan_2018_5             =  116;
	public const int Reward_Lunar_2018_1           =  117;
	public const int Reward_Lunar_2018_2           =  118;
	public const int Reward_Lunar_2018_3           =  119;
	public const int Reward_Lunar_2018_4           =  120;
	public const int Reward_Lunar_2018_5           =  121;
	public const int Reward_Mar_2018_1             =  122;
	public const int Reward_Mar_2018_2             =  123;
	public const int Reward_Mar_2018_3             =  124;
	public const int Reward_Mar_2018_4             =  125;
	public const int Reward_Mar_2018_5             =  126;
	public const int   Reward_8_3_2018_Free_1      =  127;
	public const int   Reward_8_3_2018_Free_2      =  128;
	public const int   Reward_8_3_2018_Free_3      =  129;
	public const int   Reward_8_3_2018_Free_4      =  130;
	public const int   Reward_8_3_2018_100         =  131;
	public const int   Reward_8_3_2018_1000        =  132;
}
public class EventRewardInfo{

	public int id;
	public string Name;
	/// <summary>
	/// A jagged array in which the outer array is null when its count is zero, and any inner row
	/// may itself be null when that row's count is zero.
	/// </summary>
	public int[][] Reward;
	public int Rate;

	public static Dictionary<int, EventRewardInfo> mapInfo;

	public static string GetFilename()
	{
		return "EventRewardInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, EventRewardInfo>();
		while(data.available() > 0)
		{
			int id = data.ReadInt32BE();
			mapInfo[id] = Read(id, data);
		}
	}
	/// <summary>
	/// Reads Name, then the nested Reward arrays, then Rate. Because Reward's size depends on its
	/// counts, Rate's position in the stream varies from record to record.
	/// </summary>
	public static EventRewardInfo Read(int id, WagBinaryReader input)
	{
		EventRewardInfo obj = new EventRewardInfo();
		obj.id = id;
		obj.Name = readString(input);
		obj.Reward = readArrayIntX2(input);
		obj.Rate = input.ReadInt32BE();
		return obj;
	}

	/// <summary>
	/// Reads an outer count with one ReadByte call, then that many rows through readArrayInt. For
	/// example, outer count 2, then inner count 1 with value 10, then inner count 0, yields {{10},
	/// null}.
	/// </summary>
	private static int[][] readArrayIntX2(WagBinaryReader input)
	{
		int l = input.ReadByte();
		if (l == 0)
			return null;
		int[][] obj = new int[l][];
		for (int i = 0; i < l; i++) {
			obj[i] = readArrayInt(input);
		}
		return obj;
	}
	/// <summary>
	/// Uses the same format as EventInfo's helper of the same name. Each class keeps its own
	/// private copy, so a format change has to be applied in every copy.
	/// </summary>
	private static int[] readArrayInt(WagBinaryReader input)
	{
		int l = input.ReadByte();
		if (l == 0)
			return null;
		int[] obj = new int[l];
		for (int i = 0; i < l; i++) {
			obj[i] = input.ReadInt32BE();
		}
		return obj;
	}

	private static string readString(WagBinaryReader input)
	{
		int len = input.ReadInt16BE();
		if (len <= 0)
			return string.Empty;
		byte[] data = input.ReadBytes(len);
		return System.Text.Encoding.UTF8.GetString(data,0,data.Length);
	}
}
public class FarmInfo{

	public int id;
	public string Name;
	public int Level;
	public int HQLevel;
	public int CostHoaCuong;
	public int CostGold;
	public int CostFood;
	public int BaseWorker;
	public int BuildTime;
	public int IncFoodProfit;

	public static Dictionary<int, FarmInfo> mapInfo;

	public static string GetFilename()
	{
		return "FarmInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, FarmInfo>();
		while(data.available() > 0)
		{
			int id = data.ReadInt32BE();
			mapInfo[id] = Read(id, data);
		}
	}
	/// <summary>
	/// After Name, the record is a fixed run of eight ReadInt32BE values assigned in field
	/// declaration order. Adding a field means inserting its read at the matching position, or
	/// every later value and record shifts.
	/// </summary>
	public static FarmInfo Read(int id, WagBinaryReader input)
	{
		FarmInfo obj = new FarmInfo();
		obj.id = id;
		obj.Name = readString(input);
		obj.Level = input.ReadInt32BE();
		obj.HQLevel = input.ReadInt32BE();
		obj.CostHoaCuong = input.ReadInt32BE();
		obj.CostGold = input.ReadInt32BE();
		obj.CostFood = input.ReadInt32BE();
		obj.BaseWorker = input.ReadInt32BE();
		obj.BuildTime = input.ReadInt32BE();
		obj.IncFoodProfit = input.ReadInt32BE();
		return obj;
	}

	private static string readString(WagBinaryReader input)
	{
		int len = input.ReadInt16BE();
		if (len <= 0)
			return string.Empty;
		byte[] data = input.ReadBytes(len);
		return System.Text.Encoding.UTF8.GetString(data,0,data.Length);
	}
}
/// <summary>
/// Relationship kinds numbered 1 to 4; no constant uses 0.
/// </summary>
public class FriendType
{
	public const int FRIEND	=	1;
	public const int TEACHER	=	2;
	public const int STUDENT	=	3;
	public const int REQUEST	=	4;
}
