// Stand-in for the game's PlayFab server: an in-memory store of accounts (one server per process) that
// PlayFabClientAPI calls. An account has its PlayFab id, at most one Android device id and one Facebook
// user linked, its player statistics and user data; sessions map tickets to accounts. A Facebook access
// token is known by the user the Facebook stand-in issued it to. Nothing is sent anywhere.
// Host-only switch: Unreachable (true: every call fails with ConnectionError, as with no network).
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab.ClientModels;

namespace PlayFab
{
    public static class PlayFabServer
    {
        public static bool Unreachable = false;

        private class Account
        {
            public string PlayFabId;
            public DateTime Created;
            public DateTime? LastLogin;
            public string AndroidDeviceId;
            public string FacebookId;
            public Dictionary<string, int> Statistics = new Dictionary<string, int>();
            public Dictionary<string, UserDataRecord> Data = new Dictionary<string, UserDataRecord>();
        }

        // A refused call: the client turns it into the PlayFabError of the error callback.
        internal class Refusal : Exception
        {
            public PlayFabErrorCode Code;
            public Refusal(PlayFabErrorCode code, string message) : base(message) { Code = code; }
        }

        private static Dictionary<string, Account> _accounts = new Dictionary<string, Account>();
        private static Dictionary<string, Account> _byDevice = new Dictionary<string, Account>();
        private static Dictionary<string, Account> _byFacebook = new Dictionary<string, Account>();
        private static Dictionary<string, Account> _sessions = new Dictionary<string, Account>();

        internal static LoginResult LoginWithAndroidDeviceID(string deviceId, bool createAccount)
        {
            Reach();
            Require(deviceId, "AndroidDeviceId");
            return Login(_byDevice, deviceId, createAccount, a => a.AndroidDeviceId = deviceId);
        }

        internal static LoginResult LoginWithFacebook(string accessToken, bool createAccount)
        {
            Reach();
            string user = FacebookUser(accessToken);
            return Login(_byFacebook, user, createAccount, a => a.FacebookId = user);
        }

        internal static void LinkAndroidDeviceID(string ticket, string deviceId, bool forceLink)
        {
            Account a = Session(ticket);
            Require(deviceId, "AndroidDeviceId");
            Link(a, _byDevice, deviceId, forceLink, a.AndroidDeviceId, PlayFabErrorCode.LinkedDeviceAlreadyClaimed, "device",
                (x, id) => x.AndroidDeviceId = id);
        }

        internal static void LinkFacebookAccount(string ticket, string accessToken, bool forceLink)
        {
            Account a = Session(ticket);
            string user = FacebookUser(accessToken);
            Link(a, _byFacebook, user, forceLink, a.FacebookId, PlayFabErrorCode.LinkedAccountAlreadyClaimed, "Facebook account",
                (x, id) => x.FacebookId = id);
        }

        /// <summary>
        /// No title setting is checked here, while PlayFab refuses statistic updates from the
        /// client unless the title allows clients to post statistics, which is off by default.
        /// </summary>
        internal static void UpdatePlayerStatistics(string ticket, List<StatisticUpdate> statistics)
        {
            Account a = Session(ticket);
            if (statistics == null || statistics.Count == 0 || statistics.Any(s => s == null || string.IsNullOrEmpty(s.StatisticName)))
            {
                throw new Refusal(PlayFabErrorCode.InvalidParams, "Statistics must name each statistic");
            }
            foreach (StatisticUpdate s in statistics)
            {
                a.Statistics[s.StatisticName] = s.Value;
            }
        }

        internal static List<StatisticValue> GetPlayerStatistics(string ticket, List<string> names)
        {
            return Statistics(Session(ticket), names);
        }

        internal static void UpdateUserData(string ticket, Dictionary<string, string> data, List<string> keysToRemove)
        {
            Account a = Session(ticket);
            if (data != null)
            {
                foreach (KeyValuePair<string, string> kv in data)
                {
                    // A null value removes the key.
                    if (kv.Value == null) a.Data.Remove(kv.Key);
                    else a.Data[kv.Key] = new UserDataRecord { Value = kv.Value, LastUpdated = DateTime.UtcNow };
                }
            }
            if (keysToRemove != null)
            {
                foreach (string key in keysToRemove) a.Data.Remove(key);
            }
        }

        /// <summary>
        /// When playFabId names another player, all of that player's data is returned here, whereas
        /// PlayFab returns only the records whose permission is Public.
        /// </summary>
        internal static Dictionary<string, UserDataRecord> GetUserData(string ticket, string playFabId, List<string> keys)
        {
            return UserData(Player(Session(ticket), playFabId), keys);
        }

        internal static GetPlayerCombinedInfoResult GetPlayerCombinedInfo(string ticket, string playFabId, GetPlayerCombinedInfoRequestParams info)
        {
            Account a = Player(Session(ticket), playFabId);
            if (info == null)
            {
                throw new Refusal(PlayFabErrorCode.InvalidParams, "InfoRequestParameters is required");
            }
            var payload = new GetPlayerCombinedInfoResultPayload();
            if (info.GetUserAccountInfo)
            {
                payload.AccountInfo = new UserAccountInfo
                {
                    PlayFabId = a.PlayFabId,
                    Created = a.Created,
                    AndroidDeviceInfo = a.AndroidDeviceId == null ? null : new UserAndroidDeviceInfo { AndroidDeviceId = a.AndroidDeviceId },
                    FacebookInfo = a.FacebookId == null ? null : new UserFacebookInfo { FacebookId = a.FacebookId }
                };
            }
            if (info.GetPlayerStatistics && a.Statistics.Count > 0)
            {
                payload.PlayerStatistics = Statistics(a, null);
            }
            if (info.GetUserData && a.Data.Count > 0)
            {
                payload.UserData = UserData(a, null);
            }
            return new GetPlayerCombinedInfoResult { PlayFabId = a.PlayFabId, InfoResultPayload = payload };
        }

        internal static DateTime GetTime(string ticket)
        {
            Session(ticket);
            return DateTime.UtcNow;
        }

        private static LoginResult Login(Dictionary<string, Account> byIdentity, string identity, bool createAccount, Action<Account> linkIdentity)
        {
            Account a;
            bool created = false;
            if (!byIdentity.TryGetValue(identity, out a))
            {
                if (!createAccount)
                {
                    throw new Refusal(PlayFabErrorCode.AccountNotFound, "User not found");
                }
                a = new Account { PlayFabId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant(), Created = DateTime.UtcNow };
                linkIdentity(a);
                byIdentity[identity] = a;
                _accounts[a.PlayFabId] = a;
                created = true;
            }
            var result = new LoginResult
            {
                PlayFabId = a.PlayFabId,
                SessionTicket = a.PlayFabId + "-" + Guid.NewGuid().ToString("N").ToUpperInvariant(),
                NewlyCreated = created,
                LastLoginTime = a.LastLogin
            };
            a.LastLogin = DateTime.UtcNow;
            _sessions[result.SessionTicket] = a;
            return result;
        }

        private static void Link(Account a, Dictionary<string, Account> byIdentity, string identity, bool forceLink, string current,
            PlayFabErrorCode claimedCode, string what, Action<Account, string> setIdentity)
        {
            Account owner;
            byIdentity.TryGetValue(identity, out owner);
            if (owner == a)
            {
                return;
            }
            if (owner != null && !forceLink)
            {
                throw new Refusal(claimedCode, "This " + what + " is already linked to another player");
            }
            if (current != null)
            {
                throw new Refusal(PlayFabErrorCode.AccountAlreadyLinked, "This player already has a " + what + " linked");
            }
            if (owner != null)
            {
                setIdentity(owner, null);
            }
            setIdentity(a, identity);
            byIdentity[identity] = a;
        }

        private static List<StatisticValue> Statistics(Account a, List<string> names)
        {
            return a.Statistics.Where(s => names == null || names.Count == 0 || names.Contains(s.Key))
                .Select(s => new StatisticValue { StatisticName = s.Key, Value = s.Value }).ToList();
        }

        private static Dictionary<string, UserDataRecord> UserData(Account a, List<string> keys)
        {
            return a.Data.Where(d => keys == null || keys.Count == 0 || keys.Contains(d.Key))
                .ToDictionary(d => d.Key, d => new UserDataRecord { Value = d.Value.Value, LastUpdated = d.Value.LastUpdated });
        }

        private static Account Session(string ticket)
        {
            Reach();
            Account a;
            if (ticket == null || !_sessions.TryGetValue(ticket, out a))
            {
                throw new Refusal(PlayFabErrorCode.NotAuthenticated, "The session ticket is not valid");
            }
            return a;
        }

        private static Account Player(Account self, string playFabId)
        {
            Account a;
            if (playFabId == null || playFabId == self.PlayFabId) return self;
            if (_accounts.TryGetValue(playFabId, out a)) return a;
            throw new Refusal(PlayFabErrorCode.AccountNotFound, "User not found");
        }

        private static string FacebookUser(string accessToken)
        {
            string user = Facebook.Unity.AccessToken.UserOfToken(accessToken);
            if (user == null)
            {
                throw new Refusal(PlayFabErrorCode.InvalidFacebookToken, "The Facebook access token is not valid");
            }
            return user;
        }

        private static void Require(string value, string name)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new Refusal(PlayFabErrorCode.InvalidParams, name + " is required");
            }
        }

        private static void Reach()
        {
            if (Unreachable)
            {
                throw new Refusal(PlayFabErrorCode.ConnectionError, "Could not reach the server");
            }
        }
    }
}
