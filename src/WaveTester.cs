/*
 * Runs one wave prefab in test mode. Start instantiates it under this object and marks it as a
 * test run managed by WaveTester, Update allows launching once the wave has started, and both Win
 * and Lost clear the enemies and reload the Test scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WaveTester : MonoBehaviour {

    public GameObject _wavePref;

    static int levelNumber;

    private PlayerManager pm;
    private Wave wave;

    private void Awake()
    {
        pm = FindObjectOfType<PlayerManager>();
    }

    // Use this for initialization
    void Start () {

        GameObject _go = Instantiate(_wavePref);
        _go.transform.parent = gameObject.transform;
        wave = _go.GetComponent<Wave>();
        wave.MyManagerType = ManagerType.WaveTester;
        wave.Test = true;

    }

    private void Update()
    {
        // Checked every frame, so canLaunch is set again on each frame after the wave starts.
        if (FindObjectOfType<Wave>().StartGame)
        {
            pm.canLaunch = true;
            if (FindObjectOfType<Wave>()._movePlayerLine)
            {
                FindObjectOfType<Player>().MoveLine();
            }
        }
    }

    public void Win()
    {
        FindObjectOfType<Wave>().DestroyEnemies();
        SceneManager.LoadScene("Test");
    }

    public void Lost()
    {
        FindObjectOfType<Wave>().DestroyEnemies();
        SceneManager.LoadScene("Test");
    }
}
