// Stand-in for Facebook.Unity's AccessToken: the token of the signed-in user. Tokens issued by the FB
// stand-in are remembered with their user, so the server stand-in can tell whose token it is given.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        private static Dictionary<string, AccessToken> _issued = new Dictionary<string, AccessToken>();
        private static Random _random = new Random();

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }
        public DateTime ExpirationTime { get; private set; }
        public DateTime? LastRefresh { get; private set; }

        internal static AccessToken Issue(string userId, List<string> permissions)
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            var token = new char[64];
            for (int i = 0; i < token.Length; i++)
            {
                token[i] = chars[_random.Next(chars.Length)];
            }
            var t = new AccessToken
            {
                TokenString = new string(token),
                UserId = userId,
                Permissions = permissions.AsReadOnly(),
                ExpirationTime = DateTime.Now.AddDays(60),
                LastRefresh = DateTime.Now
            };
            _issued[t.TokenString] = t;
            return t;
        }

        // The user a still valid token was issued to, or null for a token never issued or expired.
        internal static string UserOfToken(string tokenString)
        {
            AccessToken t;
            if (tokenString != null && _issued.TryGetValue(tokenString, out t) && t.ExpirationTime > DateTime.Now)
            {
                return t.UserId;
            }
            return null;
        }
    }
}
