/// <summary>
/// Owner of a hero selection list; tells the list which heroes are busy.
/// </summary>
public interface HeroSelectListDelegate {
    bool IsHeroBusy(HeroModel hero);
}
