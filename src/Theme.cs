/// <summary>
/// Map themes; the names pick the pad and background art and the theme music.
/// </summary>
public enum Theme
{
    Grass,
    Sand,
    Snow
}
