/*
 * Plays the transition from the home screen. Appear stores the scene name and triggers the
 * animation. Load, taking no arguments, loads the stored scene through GameManager.
 */
using UnityEngine;

public class HomeTransitionPanel : MonoBehaviour
{
    string _scene;

    void Start()
    {
        if(HomeManager.QuickDisappear)
        {
            // Speeds the animator up when the static HomeManager flag was set by an OpenScene call
            // before this scene loaded.
            GetComponent<Animator>().SetFloat("Speed", 11.25f);
        }
    }

    public void Appear(string scene)
    {
        _scene = scene;
        GetComponent<Animator>().SetTrigger("Appear");
    }

    public void Load()
    {
        FindObjectOfType<GameManager>().LoadScene(_scene);
    }

    public string Scene
    {
        get
        {
            return _scene;
        }

        set
        {
            _scene = value;
        }
    }
}
