/*
 * Exposes one method that replaces the current scene with Test.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{
    public void LoadTest()
    {
        SceneManager.LoadScene("Test");
    }
}
