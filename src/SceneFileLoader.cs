/*
 * Loads a Unity scene by name asynchronously, with activation held back until ActiveScene releases
 * it. Load must run first, because IsFinished and ActiveScene both use the operation it stores.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 动态加载场景,需要屏蔽掉场景的同名静态对象
/// </summary>
public class SceneFileLoader : SceneLoader
{
    public string fileName;

    AsyncOperation _loadOperation;

    public void Load()
    {
        _loadOperation = SceneManager.LoadSceneAsync(fileName);
        // With activation held back, Unity does not switch to the new scene until ActiveScene sets
        // this back to true.
        _loadOperation.allowSceneActivation = false;
    }

    public bool IsFinished()
    {
        return _loadOperation.isDone;
    }

    public void ActiveScene()
    {
        _loadOperation.allowSceneActivation = true;
    }
}
