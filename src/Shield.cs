/*
 * Follows the Player's position every frame. On any trigger contact, it destroys what touched it:
 * a Dash through StartToDestroy with a sound, and a Laser or any other object through its Destroy
 * animator trigger. It then plays its own Destroy animation.
 */
using UnityEngine;

public class Shield : MonoBehaviour
{
    Player _player;
    // Start is called before the first frame update
    void Start()
    {
        _player = FindObjectOfType<Player>();
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = _player.transform.position;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponentInParent<Dash>())
        {
            other.GetComponentInParent<Dash>().StartToDestroy();
            FindObjectOfType<AudioManager>().Play_EnemyDestry(GetComponent<AudioSource>());
        }
        else if (other.GetComponentInParent<Laser>())
        {
            other.GetComponentInParent<Animator>().SetTrigger("Destroy");
        }
        else
        {
            // The fallback expects an Animator on the collider's own object, not on a parent.
            other.GetComponent<Animator>().SetTrigger("Destroy");
        }
        GetComponent<Animator>().SetTrigger("Destroy");
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }

    public void DeactivateShield()
    {
        _player.ShiedIsActive = false;
    }
}
