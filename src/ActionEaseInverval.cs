/// <summary>
/// A tween clock: each Step adds the frame time and returns the eased progress 0..1 of the time
/// passed over duration; IsFinished once the whole duration has passed.
/// </summary>
public class ActionEaseInverval {
    public float duration;
    public TweenFunc.TweenType tweenType;
    float elapsed;

    public bool IsFinished {
        get { return elapsed >= duration; }
    }

    public float Step(float dt) {
        elapsed += dt;
        if(elapsed >= duration) {
            elapsed = duration;
            return 1;
        }
        return TweenFunc.TweenTo(elapsed / duration, tweenType);
    }

    public void Reset() {
        elapsed = 0;
    }
}
