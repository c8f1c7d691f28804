/*
 * Runs the game's account flows with PlayFab, Facebook and GameAnalytics as this test host
 * provides them, then checks the client's GameManager statics, the save file and the server. Each
 * case reaches the splash or Home through HomeTest's helpers (LaunchSplash, ToHome, PlayToHome,
 * Reinstall), starts a login, link or sync, and reads the server back with ServerStats and
 * ServerStartLife, which only work while a client is logged in. Most cases end with NoErrors. The
 * proxy case changes the process-wide WebRequest.DefaultWebProxy and puts the old one back in
 * finally, so a failure there does not carry into later cases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Facebook.Unity;
using GameAnalyticsSDK;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Xunit;

/// <summary>The player's account on the game's server (Facebook and device logins, sync).</summary>
public class AccountTests : HomeTest
{
    // The statistics of the account the client is logged in to
    static Dictionary<string, int> ServerStats()
    {
        Dictionary<string, int> stats = null;
        // The result is read straight after the call, so it is non-null only when the callback has
        // run by the time GetPlayerStatistics returns. The error callback is ignored, so a failed
        // request gives null, and the caller's indexing then throws.
        PlayFabClientAPI.GetPlayerStatistics(new GetPlayerStatisticsRequest(), r => stats = r.Statistics.ToDictionary(v => v.StatisticName, v => v.Value), e => { });
        return stats;
    }

    static string ServerStartLife()
    {
        string life = null;
        // The same pattern as ServerStats. If the key "Start_life_number" is missing, the indexer
        // throws inside the callback.
        PlayFabClientAPI.GetUserData(new GetUserDataRequest(), r => life = r.Data["Start_life_number"].Value, e => { });
        return life;
    }

    [Fact]
    public void SplashFacebookButton_CreatesTheAccountWithLocalData_MarksItLinked_HidesTheButton()
    {
        // This is set before the splash so the new account takes the local arcade score: 12 is
        // read back from arcade_score below.
        GameManager._arcadeScore = 12;
        // LaunchSplash's first argument becomes the local world_1 progress that the server then
        // shows (6). world_2 stays at -1.
        LaunchSplash(6, () => Gm.LoginIntoFacebook());
        Assert.Null(GameObject.Find("FB Bttn"));
        Assert.True(GameManager._isFacebookLinked);
        Assert.NotNull(GameManager._playFabSessionTicket);
        Dictionary<string, int> stats = ServerStats();
        Assert.Equal(6, stats["world_1"]);
        Assert.Equal(-1, stats["world_2"]);
        Assert.Equal(12, stats["arcade_score"]);
        // The start lives are stored as user data text, not as a statistic, which is why "3" is
        // compared as a string.
        Assert.Equal("3", ServerStartLife());
        Assert.Contains("Design:PlayerAction:FBLogin:SplashScreen", GameAnalytics.Events);

        // PlayToHome continues to Home, where the save file and Home's buttons must agree with the
        // link made on the splash.
        PlayToHome();
        Assert.True(Saved()._isFacebookLinked);
        Assert.False(s.Adapter._bttns[4].gameObject.activeSelf);//Home shows the account as linked
        Assert.True(s.Adapter._bttns[5].gameObject.activeSelf);
        // Because the account is linked, Home does not raise the Facebook popup.
        Assert.False(s.FBPopup.TriggerSet("Appear"));
        NoErrors();
    }

    [Fact]
    public void OnlineSplash_PlayLogsInByDevice_CreatesTheAccountWithLocalProgress_AReinstallOnTheSameDeviceGetsItBack()
    {
        // The connectivity check reaches this machine: a local listener, as the proxy, answers as the public host does
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        var listener = new HttpListener();
        // The * host prefix accepts requests whatever Host header they carry.
        listener.Prefixes.Add("http://*:" + port + "/");
        listener.Start();
        // Requests are served on a pool thread, so the splash's check gets its answer while the
        // game runs on this thread.
        Task.Run(() =>
        {
            byte[] page = Encoding.UTF8.GetBytes("<html itemscope itemtype=\"http://schema.org/WebPage\"></html>");
            try { while (true) { HttpListenerContext c = listener.GetContext(); c.Response.OutputStream.Write(page); c.Response.Close(); } }
            catch (Exception) { }//The listener stopped
        });
        IWebProxy proxy = WebRequest.DefaultWebProxy;
        // Every WebRequest without its own proxy now goes to the local listener, until finally
        // restores the previous proxy.
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port + "/");
        // The check runs beside the splash: Play waits for its answer, as a player's tap comes later
        Action checkDone = () => Assert.True(SpinWait.SpinUntil(() => typeof(GameManager).GetField("HtmlText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Gm) != null, 10000));
        try
        {
            ToHome(6, checkDone);
            string id = GameManager._playFabPlayerID;
            Assert.NotNull(id);
            Assert.False(GameManager._isFacebookLinked);
            Assert.Equal(6, ServerStats()["world_1"]);

            // After Reinstall, ToHome(0, ...) starts with no local progress. So world_1 = 6 can
            // only come from the server account that the same device finds again, which is also
            // why the player id must match.
            Reinstall();
            ToHome(0, checkDone);
            Assert.Equal(id, GameManager._playFabPlayerID);
            Assert.Equal(6, GameManager._worldData["world_1"]);
            Assert.Equal(6, Saved()._worldData["world_1"]);
            NoErrors();
        }
        finally
        {
            WebRequest.DefaultWebProxy = proxy;
            listener.Stop();
        }
    }

    [Fact]
    public void LaterFacebookLoginToTheAccount_SyncsTheHigherProgressBothWays()
    {
        // The account as another device left it: further in world 1, a lower arcade score, more lives
        PlayFabSettings.TitleId = "YOUR_PLAYFAB_TITLE_ID";
        // This seeds the account through the same Facebook login the splash uses, then forgets the
        // PlayFab credentials and logs out of Facebook, so the splash's login starts from nothing.
        FB.Init();
        FB.LogInWithReadPermissions(null, r => { });
        PlayFabClientAPI.LoginWithFacebook(new LoginWithFacebookRequest { AccessToken = AccessToken.CurrentAccessToken.TokenString, CreateAccount = true }, r => { }, e => { });
        var online = new Dictionary<string, int> { { "world_1", 10 }, { "world_2", -1 }, { "world_3", -1 }, { "world_4", -1 }, { "arcade_score", 5 }, { "adventure_ad", 0 }, { "arcade_ad", 0 } };
        PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest { Statistics = online.Select(kv => new StatisticUpdate { StatisticName = kv.Key, Value = kv.Value }).ToList() }, r => { }, e => { });
        PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest { Data = new Dictionary<string, string> { { "Start_life_number", "5" } } }, r => { }, e => { });
        PlayFabClientAPI.ForgetAllCredentials();
        FB.LogOut();

        // Worked example: arcade_score is 30 locally and 5 on the server, and world_1 is 4 locally
        // and 10 on the server. Each side keeps the higher value, so both end with world_1 10 and
        // arcade_score 30, while the lives (5) come from the server.
        GameManager._arcadeScore = 30;
        LaunchSplash(4, () => Gm.LoginIntoFacebook());
        Assert.Equal(10, GameManager._worldData["world_1"]);
        Assert.Equal(30, GameManager._arcadeScore);
        Assert.Equal(5, GameManager._startLifeNumber);
        Dictionary<string, int> stats = ServerStats();
        Assert.Equal(10, stats["world_1"]);
        Assert.Equal(30, stats["arcade_score"]);

        PlayToHome();
        Assert.Equal(10, Saved()._worldData["world_1"]);
        Assert.Equal(5, Saved()._startLifeNumber);
        NoErrors();
    }

    [Fact]
    public void HomeLinkPopup_FailsWithNoServer_ThenLinksAndClosesOnceBothSyncsReport()
    {
        // Home is reached with no link, so the popup's Appear trigger must be set.
        ToHome(5);
        Assert.True(s.FBPopup.ConsumeTrigger("Appear"));

        // With the server unreachable, linking fails: the failure message shows, the link button
        // stays usable for a retry, the popup does not close and the account is not linked.
        PlayFabServer.Unreachable = true;
        s.Link.LinkAccount();
        Assert.True(s.Link._failedMessage.activeSelf);
        Assert.True(s.Link._linkBttn.interactable);
        Assert.False(s.FBPopup.TriggerSet("Disappear"));
        Assert.False(GameManager._isFacebookLinked);

        PlayFabServer.Unreachable = false;
        // The count of 1 must reach the server's arcade_ad on the retry, and is then reset to 0
        // locally.
        GameManager._arcAdCount = 1;//An arcade life ad watched after the splash
        s.Link.LinkAccount();
        // The popup and the cover close only after both the data sync and the statistics sync have
        // reported, with no failure flag set.
        Assert.True(FBConnect._isDataSynced && FBConnect._isStatisticSynced && !FBConnect._failedToSyncInfo);
        Assert.False(s.Link._failedMessage.activeSelf);
        Assert.True(s.FBPopup.TriggerSet("Disappear"));
        Assert.True(s.FBCover.TriggerSet("Disappear"));
        Assert.True(Saved()._isFacebookLinked);
        Assert.True(Saved()._FBPopupAppeared);
        Assert.Equal(5, ServerStats()["world_1"]);
        Assert.Equal(1, ServerStats()["arcade_ad"]);
        Assert.Equal(0, GameManager._arcAdCount);
        Assert.Equal("3", ServerStartLife());
        Assert.Contains("Design:PlayerAction:FBLogin:Home", GameAnalytics.Events);
        NoErrors();
    }

    [Fact]
    public void ArcadeScoreSync_LogsInByDeviceWithoutASession_ThenUsesItsSession()
    {
        ToHome(5);
        // Home is reached here without a session ticket, so InGameStatisticsSync has to log in by
        // device before it uploads.
        Assert.Null(GameManager._playFabSessionTicket);
        GameManager._arcadeScore = 40;
        GameManager._advAdCount = 2;
        Gm.InGameStatisticsSync();
        string id = GameManager._playFabPlayerID;
        Assert.NotNull(GameManager._playFabSessionTicket);
        Dictionary<string, int> stats = ServerStats();
        Assert.Equal(5, stats["world_1"]);
        Assert.Equal(40, stats["arcade_score"]);
        Assert.Equal(2, stats["adventure_ad"]);
        Assert.Equal(0, Saved()._advAdCount);//Counted ads are reset once uploaded

        GameManager._arcadeScore = 41;
        // The second sync reuses that session: the player id is unchanged and the server holds the
        // new score, 41.
        Gm.InGameStatisticsSync();
        Assert.Equal(id, GameManager._playFabPlayerID);
        Assert.Equal(41, ServerStats()["arcade_score"]);
        NoErrors();
    }
}
