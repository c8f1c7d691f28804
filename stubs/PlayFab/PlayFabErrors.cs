// Stand-in for the PlayFab client SDK's settings, exception and error types (the game's server).
using System;
using System.Collections.Generic;

namespace PlayFab
{
    public static class PlayFabSettings
    {
        // The game's title on the server; a login needs it.
        public static string TitleId = null;
    }

    public enum PlayFabExceptionCode { NotLoggedIn, TitleNotSet }

    // Thrown by the client itself, before anything is sent (e.g. a call that needs a login without one).
    public class PlayFabException : Exception
    {
        public PlayFabExceptionCode Code { get; private set; }

        public PlayFabException(PlayFabExceptionCode code, string message) : base(message)
        {
            Code = code;
        }
    }

    public enum PlayFabErrorCode
    {
        Success,
        Unknown,
        ConnectionError,
        InvalidParams,
        NotAuthenticated,
        AccountNotFound,
        InvalidFacebookToken,
        AccountAlreadyLinked,
        LinkedAccountAlreadyClaimed,
        DeviceAlreadyLinked,
        LinkedDeviceAlreadyClaimed
    }

    // What the server answers when it refuses a call, given to the call's error callback.
    public class PlayFabError
    {
        public PlayFabErrorCode Error;
        public string ErrorMessage;

        public string GenerateErrorReport()
        {
            return Error + ": " + ErrorMessage;
        }
    }
}
