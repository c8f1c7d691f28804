// Stand-in for the PlayFab client API: each call goes to the in-memory PlayFabServer and its result or
// error callback runs at once. The client keeps the session ticket of its last login; a call that needs a
// login throws PlayFabException (NotLoggedIn) without one, and a login needs PlayFabSettings.TitleId.
using System;
using PlayFab.ClientModels;

namespace PlayFab
{
    public static class PlayFabClientAPI
    {
        private static string _sessionTicket = null;

        public static void ForgetAllCredentials()
        {
            _sessionTicket = null;
        }

        /// <summary>
        /// customData is ignored in every call here, whereas the PlayFab SDK hands it back on the
        /// result's CustomData.
        /// </summary>
        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Login(() => PlayFabServer.LoginWithAndroidDeviceID(request.AndroidDeviceId, request.CreateAccount == true), resultCallback, errorCallback);
        }

        public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Login(() => PlayFabServer.LoginWithFacebook(request.AccessToken, request.CreateAccount == true), resultCallback, errorCallback);
        }

        public static void LinkAndroidDeviceID(LinkAndroidDeviceIDRequest request, Action<LinkAndroidDeviceIDResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string ticket = Ticket();
            Answer(() => { PlayFabServer.LinkAndroidDeviceID(ticket, request.AndroidDeviceId, request.ForceLink == true); return new LinkAndroidDeviceIDResult(); },
                resultCallback, errorCallback);
        }

        public static void LinkFacebookAccount(LinkFacebookAccountRequest request, Action<LinkFacebookAccountResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string ticket = Ticket();
            Answer(() => { PlayFabServer.LinkFacebookAccount(ticket, request.AccessToken, request.ForceLink == true); return new LinkFacebookAccountResult(); },
                resultCallback, errorCallback);
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string ticket = Ticket();
            Answer(() => { PlayFabServer.UpdatePlayerStatistics(ticket, request.Statistics); return new UpdatePlayerStatisticsResult(); },
                resultCallback, errorCallback);
        }

        public static void GetPlayerStatistics(GetPlayerStatisticsRequest request, Action<GetPlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string ticket = Ticket();
            Answer(() => new GetPlayerStatisticsResult { Statistics = PlayFabServer.GetPlayerStatistics(ticket, request.StatisticNames) },
                resultCallback, errorCallback);
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string ticket = Ticket();
            Answer(() => { PlayFabServer.UpdateUserData(ticket, request.Data, request.KeysToRemove); return new UpdateUserDataResult(); },
                resultCallback, errorCallback);
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string ticket = Ticket();
            Answer(() => new GetUserDataResult { Data = PlayFabServer.GetUserData(ticket, request.PlayFabId, request.Keys) },
                resultCallback, errorCallback);
        }

        public static void GetPlayerCombinedInfo(GetPlayerCombinedInfoRequest request, Action<GetPlayerCombinedInfoResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string ticket = Ticket();
            Answer(() => PlayFabServer.GetPlayerCombinedInfo(ticket, request.PlayFabId, request.InfoRequestParameters),
                resultCallback, errorCallback);
        }

        public static void GetTime(GetTimeRequest request, Action<GetTimeResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string ticket = Ticket();
            Answer(() => new GetTimeResult { Time = PlayFabServer.GetTime(ticket) }, resultCallback, errorCallback);
        }

        private static void Login(Func<LoginResult> login, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (string.IsNullOrEmpty(PlayFabSettings.TitleId))
            {
                throw new PlayFabException(PlayFabExceptionCode.TitleNotSet, "PlayFabSettings.TitleId must be set before logging in");
            }
            Answer(() => { LoginResult r = login(); _sessionTicket = r.SessionTicket; return r; }, resultCallback, errorCallback);
        }

        private static string Ticket()
        {
            if (_sessionTicket == null)
            {
                throw new PlayFabException(PlayFabExceptionCode.NotLoggedIn, "Must be logged in to call this method");
            }
            return _sessionTicket;
        }

        private static void Answer<T>(Func<T> call, Action<T> resultCallback, Action<PlayFabError> errorCallback)
        {
            T result = default(T);
            PlayFabError error = null;
            try
            {
                result = call();
            }
            catch (PlayFabServer.Refusal r)
            {
                error = new PlayFabError { Error = r.Code, ErrorMessage = r.Message };
            }
            // The SDK calls back from its own loop: an exception in the game's callback is logged, not thrown here.
            try
            {
                if (error == null) { if (resultCallback != null) resultCallback(result); }
                else if (errorCallback != null) errorCallback(error);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }
    }
}
