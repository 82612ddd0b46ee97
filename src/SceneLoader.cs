/// <summary>
/// Loads a scene during a transition: SceneDirector calls Load once the screen is covered, waits
/// for IsFinished, then calls ActiveScene before the screen is uncovered.
/// </summary>
public interface SceneLoader {
    void Load();
    bool IsFinished();
    void ActiveScene();
}
