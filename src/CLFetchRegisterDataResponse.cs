/// <summary>
/// Decodes a successful register-data reply into a session id, start and register time arrays,
/// optional owner and MyGuild models, the registered guild list and an hours array. Each collection
/// is built as a new sync wrapper on every decode, so earlier results are not reused.
/// </summary>
public class CLFetchRegisterDataResponse : MsgReceiveResponse
{
	public const int		_SESSION_ID = 0;
	public const int		_START_TIME = 1;
	public const int		_REGISTER_TIME = 2;
	public const int		_OWNER_GUILD = 3;
	public const int		_REGISTER_GUILDS = 4;
	public const int		_MY_GUILD = 5;
	public const int		_HOURS = 6;
	
	public CLFetchRegisterDataResponse () : base () {}

	public int SessionId
	{
		get;
		private set;
	}
	
	public SyncArrayPrimive<long> StartTime
	{
		get;
		private set;
	}
	
	public SyncArrayPrimive<long> RegisterTime
	{
		get;
		private set;
	}
	
	public GuildModel OwnerGuild
	{
		get;
		private set;
	}
	
	public GuildModel MyGuild
	{
		get;
		private set;
	}
	
	public SyncArrayObject<GuildModel> RegisteredGuilds
	{
		get;
		private set;
	}
	
	public SyncArrayPrimive<int> Hours
	{
		get;
		private set;
	}
	
	public override void DecodeMsg (MsgDecode de)
	{
		if(Success)
		{
			SessionId = de.getInt(_SESSION_ID);
			StartTime = new SyncArrayPrimive<long>();
			StartTime.Sync(de.getArrayLong(_START_TIME));
			RegisterTime = new SyncArrayPrimive<long>();
			RegisterTime.Sync(de.getArrayLong(_REGISTER_TIME));
			// The owner guild slot may be null; OwnerGuild is then left unset instead of being
			// synced from nothing.
			MsgDecode own = de.getBinary(_OWNER_GUILD);
			if(own!=null)
			{
				OwnerGuild = new GuildModel();
				OwnerGuild.Sync(own);
			}
			// The same null check guards MyGuild, which stays null when its slot is absent.
			MsgDecode my = de.getBinary(_MY_GUILD);
			if(my != null)
			{
				MyGuild = new GuildModel();
				MyGuild.Sync(my);
			}
			// Registered guilds come as an array of binary blocks, each synced into one
			// GuildModel.
			RegisteredGuilds = new SyncArrayObject<GuildModel>();
			RegisteredGuilds.Sync(de.getArrayBinary(_REGISTER_GUILDS));
			Hours = new SyncArrayPrimive<int>();
			Hours.Sync(de.getArrayInt(_HOURS));
		}
	}
}
