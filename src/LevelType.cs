/// <summary>
/// Two level kinds, Base and Coin; Base is the default value.
/// </summary>
public enum LevelType
{
    Base,
    Coin
}
