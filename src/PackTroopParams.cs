/// <summary>
/// Describes one troop as a seven-position int sync array: hero, chien phap and soldier ids,
/// deployed and remaining numbers, a binh phap success flag and soldier level. Only the first four
/// positions have setters; the remaining number, flag and level are read-only here.
/// </summary>
public class PackTroopParams : SyncArrayPrimive<int>
{
    public PackTroopParams()
        : base()
    {
    }
    /// <summary>
    /// Passes size straight to the base array constructor; COUNT (7) is the number of positions
    /// this class reads.
    /// </summary>
    public PackTroopParams(int size)
        : base(size)
    {
    }
    public const int _HERO_ID = 0;
    public const int _CHIENPHAP_ID = 1;
    public const int _SOLDIER_ID = 2;
    public const int _DEPLOYED_NUMBER = 3;
    public const int _REMAIN_NUMBER = 4;
    public const int _BINH_PHAP_SUCCESS = 5;
    public const int _SOLDIER_LEVEL = 6;

    public const int COUNT = 7;

    public int HeroId {
        get {
            return this[_HERO_ID];
        }
        set {
            this[_HERO_ID] = value;
        }
    }
    public int ChienPhapId
    {
        get
        {
            return this[_CHIENPHAP_ID];
        }
        set
        {
            this[_CHIENPHAP_ID] = value;
        }
    }
    public int SoldierId
    {
        get
        {
            return this[_SOLDIER_ID];
        }
        set
        {
            this[_SOLDIER_ID] = value;
        }
    }
    public int DeployedNumber
    {
        get
        {
            return this[_DEPLOYED_NUMBER];
        }
        set
        {
            this[_DEPLOYED_NUMBER] = value;
        }
    }
    public int RemainNumber
    {
        get
        {
            return this[_REMAIN_NUMBER];
        }
    }
    /// <summary>
    /// A troop is valid only when HeroId is positive, so an entry filled with zeros is invalid.
    /// </summary>
    public bool isValid
    {
        get
        {
            return HeroId > 0;
        }
    }
    public int SoldierLevel
    {
        get
        {
            return this[_SOLDIER_LEVEL];
        }
    }
    /// <summary>
    /// Any positive value at position 5 reads as success.
    /// </summary>
    public bool IsTacticsSuccessful
    {
        get
        {
            return this[_BINH_PHAP_SUCCESS] > 0;
        }
    }
}
