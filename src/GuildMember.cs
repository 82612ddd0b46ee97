public class GuildMember : InstanceModel
{
	public const int _ID = 0; 					//id người chơi
	public const int _USER_ID = 1; 				//uuid người chơi
	public const int _USER_NAME = 2; 			//tên người chơi
	public const int _WARLORD = 3; 				//id anh hùng đại diện
	public const int _GLORY = 4; 				//thành tích
	public const int _STATUS = 5;
	public const int _POWER = 7; 				//sức mạnh
	public const int _LMC_CONG_HUAN = 8; 		//Point công huân Liên minh chiến
	public const int _LMC_TITLE = 9; 			//Danh hiệu Liên minh chiến 
	public const int _FRIEND_TYPE = 10; 			//Loại quan hệ
	public const int _FRIEND_CASH = 11; 			//Số cash đã gửi (thầy gửi trò nhận, trò gửi thầy nhận)
	public const int _CAN_SENT_TEACHER_GIFT_AT = 12; 			//Ngày trò được phép gửi quà cho thầy (Để lấy dc danh hiệu)
	public const int _SELECTED_LMC = 13; 			//Có được chọn điểm công huân LMC
	public const int _DIEM_LM = 14; 			//Điểm LMC được tính vào Point liên minh
	
	/// <summary>
	/// The constructor overwrites these with the offsets returned by registration.
	/// </summary>
	private static int OFF_ID;
	private static int OFF_WARLORD = 3;
	private static int OFF_GLORY = 4;
	private static int OFF_STATUS = 5;
	private static int OFF_POWER;
	private static int OFF_LMC_CONG_HUAN;
	private static int OFF_LMC_TITLE;
	private static int OFF_FRIEND_TYPE;
	private static int OFF_FRIEND_CASH;
	private static int OFF_DIEM_LM;
	private static int OFF_SELECTED_LMC;

	/// <summary>
	/// There are 8 ints: id, warlord, power, points, title, friend type, friend cash and guild
	/// points.
	/// </summary>
	private const int INT_COUNT = 8;
	
	private static int OFF_CAN_SENT_TEACHER_GIFT_AT;

	/// <summary>
	/// There are 3 longs: glory, status and the gift time. Changing any property's type means
	/// adjusting both counts.
	/// </summary>
	private const int LONG_COUNT = 3;
	
	private const int BYTE_COUNT = 1;
	
	private const int STR_USER_ID = 0;
	private const int STR_USER_NAME = 1;
	private const int STR_COUNT = 2;
	
	public GuildMember () : base (BYTE_COUNT, INT_COUNT, LONG_COUNT, 0, 0, STR_COUNT, 0)
	{
		OFF_ID = AddPropertyInt (_ID);
		OFF_WARLORD = AddPropertyInt (_WARLORD);
		OFF_GLORY = AddPropertyLong (_GLORY);
		OFF_STATUS = AddPropertyLong (_STATUS);
		OFF_POWER = AddPropertyInt (_POWER);
		OFF_LMC_CONG_HUAN = AddPropertyInt (_LMC_CONG_HUAN);
		OFF_LMC_TITLE = AddPropertyInt (_LMC_TITLE);
		OFF_FRIEND_TYPE = AddPropertyInt (_FRIEND_TYPE);
		OFF_FRIEND_CASH = AddPropertyInt (_FRIEND_CASH);
		OFF_CAN_SENT_TEACHER_GIFT_AT = AddPropertyLong (_CAN_SENT_TEACHER_GIFT_AT);
		OFF_SELECTED_LMC = AddPropertyByte (_SELECTED_LMC);
		OFF_DIEM_LM = AddPropertyInt (_DIEM_LM);
		
		RegisterPropertyIndex (_USER_ID, STR_USER_ID);
		RegisterPropertyIndex (_USER_NAME, STR_USER_NAME);
	}
	
	public override int Id {
		get {
			return GetPropInt (OFF_ID);
		}
	}
	
	public int Warlord {
		get {
			return GetPropInt (OFF_WARLORD);
		}
	}
	
	public long Glory {
		get {
			return GetPropLong (OFF_GLORY);
		}
	}
	
	public long Status {
		get {
			return GetPropLong (OFF_STATUS);
		}
	}
	
	public string UserId {
		get {
			return GetString (STR_USER_ID);
		}
	}
	
	public string UserName {
		get {
			return GetString (STR_USER_NAME);
		}
	}
	
	public int Power {
		get {
			return GetPropInt (OFF_POWER);
		}
	}
	
	public int Points {
		get {
			return GetPropInt (OFF_LMC_CONG_HUAN);
		}
	}
	
	public int Title {
		get {
			return GetPropInt (OFF_LMC_TITLE);
		}
	}
	
	public int FriendType {
		get {
			return GetPropInt (OFF_FRIEND_TYPE);
		}
	}
	
	public int FriendCash {
		get {
			return GetPropInt (OFF_FRIEND_CASH);
		}
	}
	
	/// <summary>
	/// This reads the value registered under _CAN_SENT_TEACHER_GIFT_AT, whatever the property name
	/// says.
	/// </summary>
	public long CanSendGiftToStudentAt {
		get {
			return GetPropLong (OFF_CAN_SENT_TEACHER_GIFT_AT);
		}
	}
	
	public bool SelectedGuildWar {
		get {
			return GetPropByte (OFF_SELECTED_LMC) > 0;
		}
	}
	
	public int GuildPoints {
		get { 
			return GetPropInt (OFF_DIEM_LM);
		}
	}	
}
