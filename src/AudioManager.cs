/*
 * Plays the game's sound effects as one-shots on whatever AudioSource the caller passes, so one
 * source can play several overlapping clips. Each public method only picks the clip for its event
 * and hands it to PlayClip, the single place that checks the static _soundOn flag, which all
 * instances share.
 */
using UnityEngine;

/// <summary>
/// Plays the game's sound effects on the AudioSource each caller gives, only while the sound is on.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static bool _soundOn = true;//Sound option, saved by GameManager

    public AudioClip _launchPlayer;//Ball launched
    public AudioClip _enemyDestroy;//Enemy destroyed by an explosion or the shield
    public AudioClip _waveWin;//Wave won
    public AudioClip _gameWin;//Level won
    public AudioClip _gameLost;//Level lost
    public AudioClip _slowDown;//Power-up 1
    public AudioClip _explosion;//Power-up 2
    public AudioClip _shield;//Power-up 3
    public AudioClip _arcadeReward;//Arcade reward popup
    public AudioClip _charUnlocked;//Character unlocked popup

    public void Play_LaunchPlayer(AudioSource _source)
    {
        PlayClip(_source, _launchPlayer);
    }

    public void Play_EnemyDestry(AudioSource _source)
    {
        PlayClip(_source, _enemyDestroy);
    }

    public void Play_WaveWin(AudioSource _source)
    {
        PlayClip(_source, _waveWin);
    }

    /// <summary>
    /// The match is exact, so any other value, such as null or "Win", plays nothing.
    /// </summary>
    public void Play_GameOver(AudioSource _source, string _result)//"win" or "lost"
    {
        if (_result == "win")
        {
            PlayClip(_source, _gameWin);
        }
        else if (_result == "lost")
        {
            PlayClip(_source, _gameLost);
        }
    }

    /// <summary>
    /// A number outside 1 to 3 plays nothing.
    /// </summary>
    public void Play_PowerUp(AudioSource _source, int _powerUp)//1 slow-down, 2 explosion, 3 shield
    {
        switch (_powerUp)
        {
            case 1:
                PlayClip(_source, _slowDown);
                break;
            case 2:
                PlayClip(_source, _explosion);
                break;
            case 3:
                PlayClip(_source, _shield);
                break;
        }
    }

    public void Play_ArcadeReward(AudioSource _source)
    {
        PlayClip(_source, _arcadeReward);
    }

    public void Play_CharUnlocked(AudioSource _source)
    {
        PlayClip(_source, _charUnlocked);
    }

    /// <summary>
    /// _soundOn is read at each call, so switching it off stops new sounds but not one already
    /// playing; with sound on a null _source throws, and with it off the source is never touched.
    /// </summary>
    private void PlayClip(AudioSource _source, AudioClip _clip)
    {
        if (_soundOn)
        {
            _source.PlayOneShot(_clip);
        }
    }
}
