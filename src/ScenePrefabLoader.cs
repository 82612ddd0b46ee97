/*
 * Loads a prefab from Resources asynchronously and, in ActiveScene, uses it in place of a scene.
 * Every root object of the active scene is destroyed, and the loaded prefab is instantiated as the
 * new root. Load must run before ActiveScene, which reads the asset from the stored request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// 异步加载后的场景是Prefab
/// </summary>
public class ScenePrefabLoader : SceneLoader
{
    public string prefabPath;

    ResourceRequest _loadRequest;

    public void Load()
    {
        _loadRequest = Resources.LoadAsync(prefabPath);
        _loadRequest.allowSceneActivation = false;
    }

    public bool IsFinished()
    {
        return _loadRequest.isDone;
    }

    public void ActiveScene()
    {
        _loadRequest.allowSceneActivation = true;

        // 为了清空场景的东东
        Scene active = SceneManager.GetActiveScene();

        GameObject[] gameObjects = active.GetRootGameObjects();

        // Object.Destroy takes effect after the current frame update, so the old roots still exist
        // when the prefab is instantiated below.
        foreach (GameObject obj in gameObjects)
            UnityEngine.Object.Destroy(obj);

        GameObject newScene = UnityEngine.Object.Instantiate(_loadRequest.asset) as GameObject;
        // The instance gets the fixed name SceneRoot instead of Unity's default name with a
        // "(Clone)" suffix.
        newScene.name = "SceneRoot";
    }
}
