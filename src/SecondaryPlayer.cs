/*
 * A yellow piece riding on a Dash registers with the PlayerManager as "Player " plus its letter
 * and moves when launched. Lost stops the Dash, plays the destroy animation and reports a loss to
 * the Player. ExplodeSecPlayer removes the piece from the launch list only while its Dash is
 * still.
 */
using UnityEngine;

public class SecondaryPlayer : MonoBehaviour
{
    public string _letter; //A,B,C,D,F

    PlayerManager _pm;
    Dash _dash;
    PlayerConstruct _playerConstruct = new PlayerConstruct();

    // Start is called before the first frame update
    void Start()
    {
        _pm = FindObjectOfType<PlayerManager>();
        _playerConstruct._gameObject = gameObject;
        _playerConstruct._playerName = "Player " + _letter;
        _playerConstruct._isYellowDash = true;
        _pm.AddPlayer(_playerConstruct);
        _dash = GetComponentInParent<Dash>();
    }

    public void Launch()
    {
        _dash.move = true;
    }

    public void Lost()
    {
        _dash.move = false;
        GetComponent<Animator>().SetTrigger("Destroy");
        FindObjectOfType<Player>().Lost(true);
    }

    public void ExplodeSecPlayer()
    {
        if (!_dash.move)
            _pm.ExplodeSecondaryPlayer(_playerConstruct);
    }
}
