/*
 * Shows an unlocked character and lets the player pick it: SelectCharacter records the choice with
 * GameManager and reskins the current scene's UI, and ClosePanel resumes the active scene's flow.
 * _charIndex is set by the caller before the popup opens, as ArcadeManager.OpenCharUnlockedPopup
 * does.
 */
using UnityEngine;
using UnityEngine.UI;
using SVGImporter;
using UnityEngine.SceneManagement;

public class CharUnlockedPopup : MonoBehaviour
{
    public SVGImage _charImage;
    public Text _text;
    public int _charIndex;
    private bool _charSelected;

    public void PlaySound() {
        FindObjectOfType<AudioManager>().Play_CharUnlocked(GetComponent<AudioSource>());
    }

    public void SelectCharacter() {
        FindObjectOfType<GameManager>().PlyActionCharSelectUnloked(_charIndex);
        _charSelected = true;

        // Only the Adventure and Arcade scenes are reskinned; in any other scene the choice is
        // recorded without UI changes.
        if (SceneManager.GetActiveScene().name == "Adventure") {
            WorldManager _wm = FindObjectOfType<WorldManager>();
            WorldManager.AssignCharacter(FindObjectOfType<PowerUp>()._button.GetComponent<SVGImage>(), _wm._foregroundFtr, _wm._backgroundFtr, _wm._header, _wm._leftCircle, _wm._rightCircle, _wm._normalFtr, _wm._txtLvlNumber, _wm._lastStepsProgress);
        } else if (SceneManager.GetActiveScene().name == "Arcade") {
            ArcadeManager _am = FindObjectOfType<ArcadeManager>();
            WorldManager.AssignCharacter(FindObjectOfType<PowerUp>()._button.GetComponent<SVGImage>(), _am._foregroundFtr, _am._backgroundFtr, _am._header, _am._leftCircle, _am._rightCircle, _am._normalFtr, _am._scoreText, _am._lastStepsProgress);
        }
    }

    public void ClosePanel() {
        if (SceneManager.GetActiveScene().name == "Adventure") {
            FindObjectOfType<GameOverPanel>().WorldWin("play");
        } else if (SceneManager.GetActiveScene().name == "Arcade") {
            // In Arcade this popup comes before the reward popup, which opens here.
            FindObjectOfType<ArcadeRewardPopup>().LoadReward();
        }

        // A design event is logged only when the popup closes without SelectCharacter having run.
        if (!_charSelected) {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(GameManager._plyAct + ":CharUnlck:NoSelect:" + GameManager.ConvertToIndex(_charIndex));
        }
    }
}
