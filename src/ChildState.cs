/// <summary>
/// Which of a shape's two child dashes is the moving one; the pieces cycle One, Two, One...
/// </summary>
public enum ChildState
{
    One,
    Two
}
