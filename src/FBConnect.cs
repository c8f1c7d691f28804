using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using PlayFab;
using PlayFab.ClientModels;
using GameAnalyticsSDK;

/// <summary>
/// Home's account link popup: its button logs in with Facebook, links the account, asks GameManager
/// to sync and closes the popup once both syncs have reported.
/// </summary>
public class FBConnect : MonoBehaviour
{
    //Set by GameManager while the sync runs in "Home"
    public static bool _isDataSynced;
    public static bool _isStatisticSynced;
    public static bool _failedToSyncInfo;

    public Button _linkBttn;//The popup's Facebook button
    public GameObject _failedMessage;//Shown when the login, the link or the sync fails

    private GameManager _gm;

    public void LinkAccount()//Called by the popup's Facebook button
    {
        _gm = FindObjectOfType<GameManager>();
        _linkBttn.interactable = false;
        _failedMessage.SetActive(false);
        _isDataSynced = false;
        _isStatisticSynced = false;
        _failedToSyncInfo = false;

        FB.LogInWithReadPermissions(_gm.perms, AuthCallback);
    }

    void AuthCallback(ILoginResult result)
    {
        if (result.Error != null || !FB.IsLoggedIn)
        {
            ShowFailure();
        }
        // Logged with the device at the splash: the Facebook account is linked to that player
        else if (GameManager._playFabSessionTicket != null)
        {
            var _linkRequest = new LinkFacebookAccountRequest { AccessToken = AccessToken.CurrentAccessToken.TokenString };
            PlayFabClientAPI.LinkFacebookAccount(_linkRequest, linkResult => OnLinked(), OnLinkFailure);
        }
        else
        {
            LoginWithFacebook(true);
        }
    }

    private void OnLinkFailure(PlayFabError error)
    {
        // The Facebook account already belongs to a player: that player is loaded instead
        if (error.Error == PlayFabErrorCode.LinkedAccountAlreadyClaimed || error.Error == PlayFabErrorCode.AccountAlreadyLinked)
        {
            LoginWithFacebook(false);
        }
        else
        {
            ShowFailure();
        }
    }

    private void LoginWithFacebook(bool _createAccount)
    {
        var _request = new LoginWithFacebookRequest { AccessToken = AccessToken.CurrentAccessToken.TokenString, CreateAccount = _createAccount };
        PlayFabClientAPI.LoginWithFacebook(_request,
            result =>
            {
                GameManager._playFabPlayerID = result.PlayFabId;
                GameManager._playFabSessionTicket = result.SessionTicket;
                OnLinked();
            },
            error => ShowFailure());
    }

    private void OnLinked()
    {
        GameManager._isFacebookLinked = true;
        GameAnalytics.NewDesignEvent(GameManager._plyActFBLog + ":Home");
        _gm.SyncUserInfo();
        StartCoroutine(WaitForSync());
    }

    IEnumerator WaitForSync()
    {
        while (!_isDataSynced || !_isStatisticSynced)
        {
            yield return null;
        }

        // Saves the link and the progress the sync brought
        _gm.SaveUserDataOnMemory();

        if (_failedToSyncInfo)
        {
            ShowFailure();
        }
        else
        {
            ClosePopup();
        }
    }

    private void ShowFailure()
    {
        _failedMessage.SetActive(true);
        _linkBttn.interactable = true;
    }

    public void ClosePopup()//Also called by the popup's close button
    {
        GameObject.Find("FB Cover").GetComponent<Animator>().SetTrigger("Disappear");
        GameObject.Find("FB Alert Popup").GetComponent<Animator>().SetTrigger("Disappear");

        // Once the startup hint is closed, HomeManager doesn't show it again
        if (FindObjectOfType<HomeManager>()._FBPopupHint)
        {
            GameManager._FBPopupAppeared = true;
            FindObjectOfType<GameManager>().SaveUserDataOnMemory();
        }
    }
}
