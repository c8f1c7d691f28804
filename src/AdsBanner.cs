using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using SVGImporter;

/// <summary>
/// Gold reward ad button; it is shown and clickable only when an ad is ready for the given
/// placement.
/// </summary>
public class AdsBanner : MonoBehaviour
{
    public Text _moneyQuantity;

    void Start()
    {
        _moneyQuantity.text = "+" + AdManager._adReward.ToString();
    }

    public void PlayAds() {//Called in the button to watch the video
        FindObjectOfType<AdManager>().PlayAds();
    }

    public void LoadAds(AdPlacement _position) {
        bool _adIsReady = (FindObjectOfType<AdManager>().CheckIfAdIsReady(RewardType.Gold, _position));//Checks if the ad is ready

        if (_adIsReady)//Set the add button visible and interactable
        {
            // All child images and texts are toggled, hiding the banner while keeping its layout.
            foreach (SVGImage _img in GetComponentsInChildren<SVGImage>())
            {
                _img.enabled = true;
            }

            foreach (Text _txt in GetComponentsInChildren<Text>())
            {
                _txt.enabled = true;
            }

            GetComponent<Button>().interactable = true;
        }
        else//Set the add button invisible and unreachable
        {
            foreach (SVGImage _img in GetComponentsInChildren<SVGImage>())
            {
                _img.enabled = false;
            }

            foreach (Text _txt in GetComponentsInChildren<Text>())
            {
                _txt.enabled = false;
            }

            GetComponent<Button>().interactable = false;
        }
    }
}
