/*
 * On the first trigger contact with anything not tagged Shield or Player, reports a loss to the
 * parent SecondaryPlayer and ignores all later contacts.
 */
using UnityEngine;

public class SecondaryPlayerCollider : MonoBehaviour
{
    bool _firstCollision;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!_firstCollision)
        {
            if (other.tag != "Shield" && other.tag != "Player")
            {
                GetComponentInParent<SecondaryPlayer>().Lost();
                _firstCollision = true;
            }
        }
    }
}
