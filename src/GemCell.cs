/// <summary>
/// Int array read as a gem entry: gem id at slot 0, quantity at slot 1, and view-only when slot 2
/// is positive.
/// </summary>
public class GemCell : SyncArrayPrimive<int>
{
	public const int _GEM_ID = 0;
	public const int _QUANTITY = 1;
	public const int _VIEW_ONLY = 2;
	
	public GemCell ()
	{
	}
	
	public int GemId {
		get {
			return this [_GEM_ID];
		}
	}
	
	public int Quantity {
		get {
			return this [_QUANTITY];
		}
	}
	
	public bool ViewOnly {
		get {
			return this [_VIEW_ONLY] > 0;
		}
	}
}
