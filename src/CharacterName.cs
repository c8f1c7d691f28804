/// <summary>
/// One value a character, in the index order of CharacterManager's characters: 0-4 the Adventure
/// characters (0 the blue ball the game starts with, then one a finished world 1..4), 5-6 the Arcade
/// characters (unlocked at scores 35 and 75).
/// </summary>
public enum CharacterName
{
    Blue,
    Green,
    Orange,
    Purple,
    Red,
    Yellow,
    Pink
}
