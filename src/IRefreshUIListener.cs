/// <summary>
/// Told by GameUI on each refresh of the screen it is registered on, after the screen's own
/// OnUIRefresh.
/// </summary>
public interface IRefreshUIListener {
    void OnRefreshUI(UIController controller);
}
