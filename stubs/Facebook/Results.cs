// Stand-in for Facebook.Unity's callback results: the login result and the graph API result.
using System.Collections.Generic;

namespace Facebook.Unity
{
    /// <summary>
    /// Callback results carry an error, cancel flag, raw data and, for logins, the token.
    /// </summary>
    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    internal class FacebookLoginResult : ILoginResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public IDictionary<string, object> ResultDictionary { get; } = new Dictionary<string, object>();
        public AccessToken AccessToken { get; set; }
    }

    internal class FacebookGraphResult : IGraphResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public IDictionary<string, object> ResultDictionary { get; } = new Dictionary<string, object>();
    }
}
