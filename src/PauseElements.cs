/*
 * Plays the pause panel's Appear and Disappear animator triggers for ArcadeManager.GameAction.
 */
using UnityEngine;

public class PauseElements : MonoBehaviour
{
    public void Appear() {
        GetComponent<Animator>().SetTrigger("Appear");
    }

    public void Disappear() {
        GetComponent<Animator>().SetTrigger("Disappear");
    }
}
