using System;

/// <summary>
/// State of the game in play, written to gameState.dat by GameManager when the game loses focus or
/// quits, so a game left in "Adventure" or "Arcade" can be resumed.
/// </summary>
[Serializable]
public class GameStateData
{
    public string _activeScene;
    public int _life;
    public int _waveNumber;
    public int _levelNumber;
    public int _worldNumber;
    public int _score; //Arcade only
    public int[] _pwQnt = new int[3]; //Arcade power-up counts
    public DateTime _timeStamp;
}
