/// <summary>
/// Two kinds of tween: one that moves and one that scales.
/// </summary>
public enum mITweenType
{
    MoveTo,
    ScaleTo
}
