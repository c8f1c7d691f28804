/// <summary>
/// State of a wave in play. Wave keeps one but no code reads or sets a value yet.
/// </summary>
public enum WaveState
{
}
