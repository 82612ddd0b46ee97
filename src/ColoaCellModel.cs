/*
 * Represents one cell of the session's synced cell map. Its four integer properties are stored at
 * offsets from AddPropertyInt, and its warrior name is a string slot.
 */
using UnityEngine;

public class ColoaCellModel : InstanceModel
{
	/// <summary>
	/// These are property ids. Id 3 is not registered by this model.
	/// </summary>
	public const int _ID = 0;
	public const int _CUR_WARRIOR = 1;
	public const int _OWNER = 2;
	public const int _NUM_OF_WARRIOR = 4;
	public const int _OWNER_ID = 5;


	static int OFF_ID;
	static int OFF_OWNER;
	static int OFF_NUM_OF_WARRIORS;
    static int OFF_OWNER_ID;


	private const int INT_COUNT = 4;
	private const int STR_CUR_WARRIOR = 0;

	private const int STR_COUNT = 1;



	/// <summary>
	/// The base receives four integer slots and one string slot, matching the registrations below.
	/// </summary>
	public ColoaCellModel () : base(0, INT_COUNT, 0, 0, 0, STR_COUNT, 0)
	{
        OFF_ID = this.AddPropertyInt(_ID);
        OFF_OWNER = this.AddPropertyInt(_OWNER);
        OFF_NUM_OF_WARRIORS = this.AddPropertyInt(_NUM_OF_WARRIOR);
        OFF_OWNER_ID = this.AddPropertyInt(_OWNER_ID);

        RegisterPropertyIndex(_CUR_WARRIOR, STR_CUR_WARRIOR);
    }

	public override int Id
	{
		get
		{
			return this.GetPropInt(OFF_ID);
		}
	}

	public int Owner
	{
		get
		{
            return this.GetPropInt(OFF_OWNER);
        }
	}

	public int NumOfWarriors
	{
		get
		{
            return this.GetPropInt(OFF_NUM_OF_WARRIORS);
        }
	}

	public string CurWarrior
	{
		get
		{
            return this.GetString(STR_CUR_WARRIOR);
        }
	}

    public int OwnerId
    {
        get
        {
            return this.GetPropInt(OFF_OWNER_ID);
        }
    }
}
