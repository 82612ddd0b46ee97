/// <summary>
/// Loads MinimumPriceByLevel records, each an id followed by one integer Cash, into the static
/// mapInfo dictionary keyed by id.
/// </summary>
public class MinimumPriceByLevel
{
	public int id;
	public int Cash;

	public static System.Collections.Generic.Dictionary<int, MinimumPriceByLevel> mapInfo;

	public static string GetFilename()
	{
		return "MinimumPriceByLevel";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new System.Collections.Generic.Dictionary<int, MinimumPriceByLevel>();
		while(data.available()>0)
		{
			int id = data.ReadInt32BE();
			mapInfo[id] = Read(id, data);
		}
	}

	public static MinimumPriceByLevel Read(int id, WagBinaryReader input)
	{
		MinimumPriceByLevel info = new MinimumPriceByLevel();
		
		info.id = id;
		
		// After the id, Read consumes only Cash, so a record has no length prefix or variable
		// part.
		info.Cash = input.ReadInt32BE();

		return info;
	}
}
