/// <summary>
/// Reads a synced six-slot int array of guild values by fixed position, with slot 0 as Points, slot
/// 1 as Coins and slot 5 as TotalPoints; each getter is a direct index read.
/// </summary>
public class DiemLienMinh : SyncArrayPrimive<int>
{
	public const int _DIEM_LM 				= 0;
	public const int _XU_LM 				= 1;
	public const int _DAILY_LAST_UPDATE 	= 2;
	public const int _DAILY_DONATE 			= 3;
	public const int _DAILY_DIEM_HOAT_DONG_LM = 4;
	public const int _TOTAL_DIEM_LM 		= 5;

	public const int COUNT 					= 6;
	public DiemLienMinh()
	{

	}

	public int Points{
		get { return this[_DIEM_LM]; }
	}

	public int Coins{
		get { return this[_XU_LM]; }
	}

	public int DailyLastUpdate{
		get { return this[_DAILY_LAST_UPDATE]; }
	}

	public int DailyDontate{
		get { return this[_DAILY_DONATE]; }
	}

	public int ActivityPoints{
		get { return this[_DAILY_DIEM_HOAT_DONG_LM]; }
	}

	public int TotalPoints{
		get { return this[_TOTAL_DIEM_LM]; }
	}
}
