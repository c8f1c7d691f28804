/*
 * Level-select button whose child Text holds the level number. UpdateGraphics picks one of three
 * images by comparing the level's zero-based index with the value stored under "world_N" in
 * GameManager._worldData for the focused world. PlayLevel starts the level through the transition
 * panel only when that index doesn't exceed the stored value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SVGImporter;
using GameAnalyticsSDK;

public class LevelButton : MonoBehaviour {

    public SVGImage[] _images;

    private int _levelNumber;
    private Dictionary<string,int> _worldData;
    private Text _text;
    private int _lastFocued;

	// Use this for initialization
	private void Awake () {
        _text = GetComponentInChildren<Text>();
        // The label must parse as an integer, or int.Parse throws.
        _levelNumber = int.Parse(_text.text);
        _worldData = GameManager._worldData;
	}

    private void Start()
    {
        _worldData = GameManager._worldData;
    }

    public void PlayLevel()
    {
        int _text2int = int.Parse(_text.text) - 1;
        string _sLastFocused = _lastFocued.ToString();

        // With world_2 = 3, levels 1 to 4 (indices 0 to 3) can be played. Levels below index 3
        // also log a PlayAgain design event.
        if (_text2int <= GameManager._worldData["world_" + _sLastFocused])
        {
            WorldManager._levelToPlay = _text2int;
            WorldManager._world = _lastFocued;
            FindObjectOfType<HomeTransitionPanel>().Appear("Adventure");

            if (_text2int < GameManager._worldData["world_" + _sLastFocused])
            {
                GameAnalytics.NewDesignEvent("PlayAgain:" + GameManager.ConvertToIndex(_lastFocued) + ":" + GameManager.ConvertToIndex(_levelNumber));
            }
        }
    }

    public void UpdateGraphics(int _focusWorld)
    {
        // _lastFocued starts at 0, so a first call with world 0 changes nothing.
        if(_lastFocued == _focusWorld)
        {
            return;
        }

        _lastFocued = _focusWorld;

        // World 1 hides every level above 15.
        if(_focusWorld == 1 && _levelNumber > 15)
        {
            _images[0].enabled = false;
            _images[2].enabled = false;
            _images[1].enabled = false;
            _text.enabled = false;
        }

        else if (_levelNumber - 1 == _worldData["world_" + _focusWorld.ToString()])
        {
            // An index equal to the stored value shows image 2. The next branches show image 0
            // when the index is greater and image 1 when it is smaller.
            _images[2].enabled = true;

            _images[1].enabled = false;
            _images[0].enabled = false;

            _text.enabled = true;
            _text.color = _images[0].color;
        }         

        else if(_levelNumber - 1 > _worldData["world_" + _focusWorld.ToString()])
        {
            _images[0].enabled = true;

            _images[1].enabled = false;
            _images[2].enabled = false;

            _text.enabled = true;
            _text.color = _images[0].color;
        }
        else if(_levelNumber - 1 < _worldData["world_" + _focusWorld.ToString()])
        {
            _images[1].enabled = true;

            _images[0].enabled = false;
            _images[2].enabled = false;

            _text.enabled = true;
            _text.color = _images[1].color;
        }
    }
}
