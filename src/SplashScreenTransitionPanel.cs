using UnityEngine;

public class SplashScreenTransitionPanel : MonoBehaviour {

    public string _sceneToLoad;

    private void Awake()
    {
        //If the tutorial hasnt happened yet, it slows the dashes in the splash screen
        if (!GameManager._tutorialComplete)
        {
            // Plays the transition animator at one third of normal speed while the tutorial is not
            // yet complete.
            GetComponent<Animator>().speed = .33f;
        }
    }

    //This functions is referred in the splash screen
    public void Load()
    {
        //If not play the tutorial, helps the user to start playing
        if (!GameManager._tutorialComplete)
        {
            // Until the tutorial is complete, the Tutorial scene is loaded in place of the
            // configured scene.
            GameManager.FindObjectOfType<GameManager>().LoadScene("Tutorial");
        }
        else
        {
            GameManager.FindObjectOfType<GameManager>().LoadScene(_sceneToLoad);
        }
    }

}
