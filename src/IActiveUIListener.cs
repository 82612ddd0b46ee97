/// <summary>
/// Told by GameUI when the screen it is registered on starts, becomes active (top layer), is
/// covered and is removed.
/// </summary>
public interface IActiveUIListener {
    void OnStartUI(UIController controller);
    void OnActiveUI(UIController controller);
    void OnDeactiveUI(UIController controller);
    void OnRemoveUI(UIController controller);
}
