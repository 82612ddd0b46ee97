/// <summary>
/// Loads LMShopInfo records from a binary stream into the static mapInfo dictionary, keyed by id.
/// ReadAll reads an id, then Read consumes the rest of that record, and this repeats while the
/// reader reports bytes available. Read must consume exactly one record in stream order, or every
/// later id is misread.
/// </summary>
public class LMShopInfo
{
	public int id;
	public int NeedXu;
	public int Name;
	public int DailyLimit;
	public int Priority;
	public int[] Reward;

	public static System.Collections.Generic.Dictionary<int, LMShopInfo> mapInfo;

	public static string GetFilename()
	{
		return "LMShopInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new System.Collections.Generic.Dictionary<int, LMShopInfo>();
		while(data.available()>0)
		{
			int id = data.ReadInt32BE();
			mapInfo[id] = Read(id, data);
		}
	}

	public static LMShopInfo Read(int id, WagBinaryReader input)
	{
		LMShopInfo info = new LMShopInfo();
		
		info.id = id;
		
		info.NeedXu = input.ReadInt32BE();
			// Name is stored as an integer here, not a length-prefixed string, so no text decoding
			// happens for this type.
			info.Name = input.ReadInt32BE();
			info.DailyLimit = input.ReadInt32BE();
			info.Priority = input.ReadInt32BE();
			info.Reward = ReadArrayInt(input);

		return info;
	}
	
	
	
	private static int[] ReadArrayInt(WagBinaryReader input)
	{
		// A count of zero gives null rather than an empty array, so Reward can be null. A count of
		// 2 reads two more ReadInt32BE values.
		int size = input.ReadByte();
		if(size==0)
			return null;
		
		int[] ret = new int[size];
		for(int i=0;i<size;i++)
		{
			ret[i] = input.ReadInt32BE();
		}
		
		return ret;
	}
}
