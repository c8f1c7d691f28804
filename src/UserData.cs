/*
 * Plain serializable record of the player's progress, settings and counters, with no logic of its
 * own: every field is public and starts at its default (false, 0 or null) until code sets it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The player's data kept between launches, written to playerInfo.dat by GameManager.
/// </summary>
[Serializable]
public class UserData
{
    public bool _tutorialComplete;
    public bool _shopHasOpened;
    public bool _soundOn;
    public bool _arcadeHasOpened;
    /// <summary>
    /// DateTime fields start as DateTime.MinValue.
    /// </summary>
    public DateTime _lastDataUpdate;
    public int[] _powerUpsQnt;
    public int _userMoney;
    public bool _FBPopupAppeared;
    public bool _isDeviceLogged;
    public bool _isFacebookLinked;
    public bool[] _powerupTutorial;
    public int _selectedCharacterIndex;
    public DateTime _dailyRewardTime;
    public string _rateUs;
    public int _numOfSession;
    public int _arcAdCount;
    public int _advAdCount;
    public bool _replayLevelsHasOpened;
    public Dictionary<string, int> _worldData;
    public int _startLifeNumber;
    public int _arcadeScore;
}
