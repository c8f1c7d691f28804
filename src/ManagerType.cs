/// <summary>
/// The manager that runs the scene a wave is played in. WorldManager comes first: objects that never
/// set it (Player in "Adventure") are left on the default.
/// </summary>
public enum ManagerType
{
    WorldManager,
    TutorialManager,
    ArcadeManager,
    HomeManager,
    DifficultyTester,
    WaveTester
}
