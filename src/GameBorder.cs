/*
 * Places the left and right border objects for the screen ratio string stored in GameManager.
 */
using UnityEngine;

public class GameBorder : MonoBehaviour
{
    public GameObject _leftBorder;
    public GameObject _rightBorder;

    void Start()
    {
        // Only four ratio strings are matched; any other value leaves both borders where the scene
        // put them. Every case keeps y at 5 and z at 0.
        switch (GameManager._screenRatio) {
            case "9:18":
                _leftBorder.transform.position = new Vector3(0.311f, 5f, 0f);
                _rightBorder.transform.position = new Vector3(5.314f, 5f, 0f);
                break;
            case "10:16":
                _leftBorder.transform.position = new Vector3(-0.313f, 5f, 0f);
                _rightBorder.transform.position = new Vector3(5.938f, 5f, 0f);
                break;
            case "2:3":
                _leftBorder.transform.position = new Vector3(-0.522f, 5f, 0f);
                _rightBorder.transform.position = new Vector3(6.147f, 5f, 0f);
                break;
            case "3:4":
                _leftBorder.transform.position = new Vector3(-0.9386f, 5f, 0f);
                _rightBorder.transform.position = new Vector3(6.56364f, 5f, 0f);
                break;
        }
        
    }
}
