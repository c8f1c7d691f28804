/*
 * SendHint fires the animator trigger named by its argument and marks a hint open, CloseHint
 * closes it, and TryAgain clears the wave's enemies outside the Tutorial scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Hint : MonoBehaviour
{
    private Animator _anim;
    public bool _hintOpen;
	
    void Start()
    {
        _anim = GetComponent<Animator>();
	}

    public void SendHint(string _hint) {
        _anim.SetTrigger(_hint);
        _hintOpen = true;
    }

    public void CloseHint() {
        _anim.SetTrigger("CloseHint");
        _hintOpen = false;
    }

    public void TryAgain() {//Called in the helper button Arcade mode tutorial
        if (SceneManager.GetActiveScene().name != "Tutorial") {
            FindObjectOfType<Wave>().DestroyEnemies();
        }
    }
}
