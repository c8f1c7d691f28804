// Stand-in for the Facebook.Unity sign-in service. FB.Init calls back at once; a login grants the asked
// read permissions to the Facebook user signing in on this device and issues a fresh access token for
// them (AccessToken.CurrentAccessToken); the game's server stand-in (PlayFab) learns the user of a token
// from AccessToken. No Facebook UI overlays the game, so the hide-Unity callback is never called.
// FB.API answers with an error: there is no graph service here.
// Host-only switches: SignInUser (the Facebook user id who signs in; default a generated id, kept for the
// process, so a second login reaches the same user), LoginCancelled (the user closes the dialog),
// LoginFailure (non-null: the login fails with that error).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public static class FB
    {
        public static string SignInUser = "10" + new Random().NextInt64(1000000000000L, 9999999999999L).ToString();
        public static bool LoginCancelled = false;
        public static string LoginFailure = null;

        private static bool _isInitialized = false;

        public static bool IsInitialized { get { return _isInitialized; } }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null && AccessToken.CurrentAccessToken.ExpirationTime > DateTime.Now; }
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            _isInitialized = true;
            if (onInitComplete != null)
            {
                Run(() => onInitComplete());
            }
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            RequireInit();
            var result = new FacebookLoginResult();
            if (LoginFailure != null)
            {
                result.Error = LoginFailure;
            }
            else if (LoginCancelled)
            {
                result.Cancelled = true;
            }
            else
            {
                AccessToken.CurrentAccessToken = AccessToken.Issue(SignInUser, permissions == null ? new List<string>() : permissions.Distinct().ToList());
                result.AccessToken = AccessToken.CurrentAccessToken;
                result.ResultDictionary["access_token"] = result.AccessToken.TokenString;
                result.ResultDictionary["user_id"] = result.AccessToken.UserId;
            }
            if (callback != null)
            {
                Run(() => callback(result));
            }
        }

        public static void LogOut()
        {
            RequireInit();
            AccessToken.CurrentAccessToken = null;
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            RequireInit();
            var result = new FacebookGraphResult { Error = "No Facebook graph service is reachable: " + method + " " + query };
            if (callback != null)
            {
                Run(() => callback(result));
            }
        }

        private static void RequireInit()
        {
            if (!_isInitialized)
            {
                throw new InvalidOperationException("Facebook object is not yet loaded. Did you call FB.Init()?");
            }
        }

        // The SDK calls back from its own loop: an exception in the game's callback is logged, not thrown here.
        private static void Run(Action callback)
        {
            try { callback(); }
            catch (Exception e) { UnityEngine.Debug.LogException(e); }
        }
    }
}
