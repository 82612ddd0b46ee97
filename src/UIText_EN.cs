/// <summary>
/// Three named integer constants, valued 1 to 3, in one class.
/// </summary>
public class UIText_EN{
    public const int UI_TEXT_EN_1 = 1;
    public const int UI_TEXT_EN_2 = 2;
    public const int UI_TEXT_EN_3 = 3;
}
