/// <summary>
/// Reads a synced int array by position as a hero update: slot 0 is the hero id, slot 1 the
/// experience gained, slot 2 the loyalty gained and slot 3 the experience before the gain.
/// </summary>
public class UpdateHeroCell : SyncArrayPrimive<int> {
    public const int _HERO_ID = 0;
    public const int _GAIN_EXP = 1;
    public const int _GAIN_LOYAL = 2;
    public const int _BEFORE_EXP = 3;

    public int HeroId {
        get {
            return this[0];
        }
    }

    public int GainExp {
        get {
            return this[1];
        }
    }

    public int GainLoyal {
        get {
            return this[2];
        }
    }

    public int BeforeExp {
        get {
            return this[3];
        }
    }
}
