/*
 * Holds one reward slot's badge objects and quantity label.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArcadeRewards : MonoBehaviour
{
    public GameObject[] _badges;
    public Text _quantityText;
}
