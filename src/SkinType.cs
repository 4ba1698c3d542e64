/// <summary>
/// Player skins, named after the animal whose sound each plays. The first is the default skin,
/// always owned; the names are also saved-state keys and art names.
/// </summary>
public enum SkinType
{
    Frog,
    Bird,
    Duck,
    Cat,
    Dog
}
