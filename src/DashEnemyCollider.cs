/*
 * When a trigger tagged Portal is left while the parent Dash is moving, that portal's
 * _collidingDash list is cleared.
 */
using UnityEngine;

public class DashEnemyCollider : MonoBehaviour
{

    void OnTriggerExit2D(Collider2D other)
    {

        if (other.tag == "Portal" && GetComponentInParent<Dash>().move)
        {

            other.GetComponent<Portal>()._collidingDash.Clear();

        }

    }

}
