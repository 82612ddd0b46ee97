/// <summary>
/// Request with command 8 keying castle id, building id and pop.
/// </summary>
public class FillPopToBuildingRequest : Request
{
		public const int		PROP_CASTLE_ID = 0;
		public const int		PROP_BUILDING_ID = 1;
		public const int		PROP_POP = 2;
		
		public FillPopToBuildingRequest (FBEncode en) : base(8, en)
		{
		}
}
