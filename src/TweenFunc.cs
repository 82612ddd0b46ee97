/// <summary>
/// Easing curves: TweenTo maps a time 0..1 to the eased progress of the chosen curve.
/// </summary>
public class TweenFunc {
    public enum TweenType {
        Linear,
        Cubic_EaseIn,
        Cubic_EaseOut,
        Cubic_EaseInOut,
        Back_EaseIn,
        Back_EaseOut
    }

    /// <summary>
    /// With this overshoot Back_EaseIn dips to about -0.1 near time 0.42 before rising to 1.
    /// Back_EaseOut mirrors it and passes above 1 before settling.
    /// </summary>
    const float BackOvershoot = 1.70158f;

    public static float TweenTo(float time, TweenType type) {
        switch(type) {
            case TweenType.Cubic_EaseIn:
                return time * time * time;
            case TweenType.Cubic_EaseOut:
                time -= 1;
                return time * time * time + 1;
            // Time is doubled and each half is a cubic scaled by 0.5. Example: 0.25 becomes 0.5
            // and gives 0.0625; 0.75 becomes 1.5, then -0.5, and gives 0.5 × (−0.125 + 2) =
            // 0.9375.
            case TweenType.Cubic_EaseInOut:
                time *= 2;
                if(time < 1) {
                    return 0.5f * time * time * time;
                }
                time -= 2;
                return 0.5f * (time * time * time + 2);
            case TweenType.Back_EaseIn:
                return time * time * ((BackOvershoot + 1) * time - BackOvershoot);
            case TweenType.Back_EaseOut:
                time -= 1;
                return time * time * ((BackOvershoot + 1) * time + BackOvershoot) + 1;
            // Linear and any other value return time unchanged. No curve clamps, so a time outside
            // 0..1 gives a result outside the curve's range.
            default:
                return time;
        }
    }
}
