/*
 * Adapts the home screen once at Start. It picks the background for GameManager._screenRatio, and
 * for 9:18 it also resizes the world-panel images and moves the home cannons. It then rearranges
 * menu buttons and badges from saved progress. It writes two GameManager statics, _arcadeHasOpened
 * and _FBPopupAppeared. The _bttns, _attentionBadges and _backgroundImages arrays are indexed by
 * position, so their inspector order matters.
 */
using UnityEngine;
using SVGImporter;
using UnityEngine.UI;

public class UIAdapter : MonoBehaviour
{
    public SVGAsset[] _backgroundImages;
    public RectTransform[] _bttns;
    public GameObject _arcadeLock, _arcadeRecord, _playIcon;
    public GameObject[] _attentionBadges;
    void Start()
    {
        SVGImage _bgImage = GameObject.Find("Background").GetComponent<SVGImage>();
        RectTransform _comingSoonRT = FindObjectOfType<WorldPanelController>()._comingSoonImage.GetComponent<RectTransform>();
        RectTransform _borderRT = FindObjectOfType<WorldPanelController>()._completedWorldBorder.GetComponent<RectTransform>();
        RectTransform _playIconRT = _playIcon.GetComponent<RectTransform>();

        // A ratio string that matches no case leaves the background image unchanged.
        switch (GameManager._screenRatio)
        {
            case "9:18":

                // One shared position for the coming-soon image, completed border and play icon,
                // so the three stay stacked.
                Vector2 _comingSoonPos = new Vector2(0f, 27.4f);

                _bgImage.vectorGraphics = _backgroundImages[0];
                _comingSoonRT.sizeDelta = new Vector2(577f, 577f);
                _comingSoonRT.localPosition = _comingSoonPos ;
                _borderRT.sizeDelta = new Vector2(595f, 595f);
                _borderRT.localPosition = _comingSoonPos;
                _playIconRT.sizeDelta = new Vector2(577f, 577f);
                _playIconRT.localPosition = _comingSoonPos;


                //// LASER CANNON ADJUSTING

                foreach(Cannon _cannon in FindObjectsOfType<Cannon>())
                {
                    if(_cannon._cannonType == Cannon.CannonType.HomeLaser)
                    {
                        _cannon.transform.localPosition = new Vector3(1.312f, 6.815f, 0f);
                        // Rotate adds to the current rotation, so this tilt goes on top of the
                        // cannon's existing angle.
                        _cannon.transform.Rotate(new Vector3(0f, 0f, -10.631f));
                    }
                    else if(_cannon._cannonType == Cannon.CannonType.Home)
                    {
                        _cannon.transform.localPosition = new Vector3(4.069f, 7.436f, 0f);
                    }
                }
                break;
            case "9:16":
                _bgImage.vectorGraphics = _backgroundImages[1];
                break;
            case "10:16":
                _bgImage.vectorGraphics = _backgroundImages[2];
                break;
            case "2:3":
                _bgImage.vectorGraphics = _backgroundImages[3];
                break;
            case "3:4":
                _bgImage.vectorGraphics = _backgroundImages[4];
                break;
        }

        // With no world 1 progress, button 1 is hidden, buttons 0, 2 and 3 are restacked 165 units
        // apart, and the play icon shows.
        if (GameManager._worldData["world_1"] == 0) // FIRST SECTION
        {
            _bttns[0].localPosition = new Vector3(0f, -341.14f, 0f);
            _bttns[1].gameObject.SetActive(false);
            _bttns[2].localPosition = new Vector3(0f, -506.14f, 0f);
            _bttns[3].localPosition = new Vector3(0f, -671.14f, 0f);
            _playIcon.SetActive(true);
        }

        // Below world 1 progress 3, the arcade button and its label are drawn at half alpha and
        // the lock is shown.
        if (GameManager._worldData["world_1"] < 3)
        {
            // BLOCK ARCADE BUTTON

            Image _bttnImg = _bttns[0].GetComponent<Image>();
            _bttnImg.color = new Color(_bttnImg.color.r, _bttnImg.color.g, _bttnImg.color.b, 0.5f);
            Text _text = _bttns[0].GetComponentInChildren<Text>();
            _text.color = new Color(_text.color.r, _text.color.g, _text.color.b, 0.5f);

            _arcadeLock.SetActive(true);
        }
        else
        {
            // A zero score counts as no record, so the record box stays hidden.
            if (GameManager._arcadeScore != 0)
            {
                _arcadeRecord.SetActive(true);
                _arcadeRecord.GetComponentInChildren<Text>().text = GameManager._arcadeScore.ToString();
            }

            // The arcade badge shows only when arcade was never opened and has no score. A
            // positive score marks arcade as opened instead.
            if (GameManager._arcadeHasOpened == false && GameManager._arcadeScore == 0)
            {
                _attentionBadges[0].SetActive(true);
            }
            else if (GameManager._arcadeScore > 0 && GameManager._arcadeHasOpened == false)
            {
                GameManager._arcadeHasOpened = true;
            }
        }

        // The shop badge shows only while exactly one power-up is unlocked and the shop was never
        // opened. HomeManager.OpenScene clears it by setting _shopHasOpened.
        if (GameManager._shopHasOpened == false && GameManager._powerUpUnlocked == 1)
        {
            _attentionBadges[2].SetActive(true);
        }

        if (GameManager._replayLevelsHasOpened == false)
        {
            _attentionBadges[1].SetActive(true);
        }

        // A linked account marks the Facebook popup as appeared and swaps button 4 for button 5.
        if (GameManager._isFacebookLinked)
        {
            GameManager._FBPopupAppeared = true;

            _bttns[4].gameObject.SetActive(false);
            _bttns[5].gameObject.SetActive(true);
        }
    }
}
