using System;

/// <summary>
/// A screen transition run by SceneDirector: the fade out takes half the duration (eased by
/// tweenOut), then onStepOutDidFinish; with a sceneLoader, Load, wait for IsFinished, then
/// ActiveScene; then onStepInEnter, the fade in over the other half (tweenIn), and
/// onStepInDidFinish.
/// </summary>
public class TransitionFade {
    public float duration;
    public TweenFunc.TweenType tweenIn;
    public TweenFunc.TweenType tweenOut;
    public Action onStepOutDidFinish;
    public Action onStepInEnter;
    public Action onStepInDidFinish;
    public SceneLoader sceneLoader;

    enum Phase {
        StepOut,
        Loading,
        StepInEnter,
        StepIn,
        Finished
    }
    Phase phase = Phase.StepOut;
    ActionEaseInverval fade;

    /// <summary>
    /// Moves the transition on by dt seconds; true once it has finished.
    /// </summary>
    public bool Advance(float dt) {
        switch(phase) {
            case Phase.StepOut:
                if(fade == null) {
                    fade = new ActionEaseInverval { duration = duration / 2, tweenType = tweenOut };
                }
                fade.Step(dt);
                if(!fade.IsFinished) {
                    return false;
                }
                if(onStepOutDidFinish != null) {
                    onStepOutDidFinish();
                }
                if(sceneLoader != null) {
                    sceneLoader.Load();
                    phase = Phase.Loading;
                    return false;
                }
                goto case Phase.StepInEnter;
            case Phase.Loading:
                if(!sceneLoader.IsFinished()) {
                    return false;
                }
                sceneLoader.ActiveScene();
                goto case Phase.StepInEnter;
            case Phase.StepInEnter:
                phase = Phase.StepIn;
                if(onStepInEnter != null) {
                    onStepInEnter();
                }
                fade = new ActionEaseInverval { duration = duration / 2, tweenType = tweenIn };
                return false;
            case Phase.StepIn:
                fade.Step(dt);
                if(!fade.IsFinished) {
                    return false;
                }
                phase = Phase.Finished;
                if(onStepInDidFinish != null) {
                    onStepInDidFinish();
                }
                return true;
            default:
                return true;
        }
    }
}
