using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs screen transitions one after another, a step each frame. Instance is the director of the
/// scene, or one made on first use that lives across scene loads.
/// </summary>
public class SceneDirector : MonoBehaviour {
    static SceneDirector _instance;

    public static SceneDirector Instance {
        get {
            if(_instance == null) {
                GameObject obj = new GameObject("SceneDirector");
                DontDestroyOnLoad(obj);
                _instance = obj.AddComponent<SceneDirector>();
            }
            return _instance;
        }
    }

    Queue<TransitionFade> transitions = new Queue<TransitionFade>();
    TransitionFade running;

    /// <summary>
    /// The transition starts on the next frame, or after those already asked for.
    /// </summary>
    public void Transtion(TransitionFade transition) {
        transitions.Enqueue(transition);
    }

    public bool IsRunningTransition() {
        return running != null || transitions.Count > 0;
    }

    void Awake() {
        if(_instance == null) {
            _instance = this;
        }
    }

    void OnDestroy() {
        if(_instance == this) {
            _instance = null;
        }
    }

    void Update() {
        if(running == null) {
            if(transitions.Count == 0) {
                return;
            }
            running = transitions.Dequeue();
        }
        if(running.Advance(Time.deltaTime)) {
            running = null;
        }
    }
}
