using UnityEngine;

/// <summary>
/// Home's circle transition into a world: keeps the world and its next level for the "Adventure"
/// scene, then loads it when the animation calls LoadScene.
/// </summary>
public class CircleTransitionPanel : MonoBehaviour
{
    public void Appear(int _world)
    {
        // The saved value of a world is the index of its next level to play.
        WorldManager._world = _world;
        WorldManager._levelToPlay = GameManager._worldData["world_" + _world];
        GetComponent<Animator>().SetTrigger("Appear");
    }

    public void LoadScene()//Called from Animation event
    {
        FindObjectOfType<HomeManager>().OpenScene("Adventure");
    }
}
