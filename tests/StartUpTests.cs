/*
 * Checks the Splash start-up: reading the bundled stage table, registering notifications,
 * preparing ads and moving on to Title. WithServer runs a loopback HTTP server and swaps
 * HttpClient's default proxy to it for the length of a callback; each test passes a function that
 * maps the request line to a raw reply built by Reply. Two tests use it: a refused table, which
 * leaves the bundled one, and a served table plus settings, whose values and ad weights end up in
 * GlobalParams. The last tests send SDK callbacks to SplashManager and call createBlock.CsvRead
 * directly.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class StartUpTests
{
    [Fact]
    public void StartUpReadsTheBundledFilesSetsUpAdsAndOpensTitle()
    {
        Game.Start();
        PlayerPrefs.SetInt(GlobalParams.MUTE_KEY, 0);
        Game.Run("wait 0.5");
        Assert.False(GlobalParams.isSound);
        Assert.Equal("Splash", Game.Scene);
        Assert.Equal(2, UniLocalNotification.Registered.Count);
        // The bundled table gives 55 rows, with a header at index 0, and row 1 begins with level
        // 1, stage 1.
        Assert.Equal(55, SplashManager.CsvDatas.Count);
        Assert.Equal(new[] { "1", "1" }, SplashManager.CsvDatas[1][..2]);
        Assert.True(GlobalParams.isRanking);
        Assert.Equal(500, GlobalParams.GameRectangleInterval);
        Assert.True(GlobalParams.IsGameRectangleAdmob);
        Assert.False(admob.gameRectangle.IsShown);
        Assert.True(admob.TopInterstitial.IsLoaded);
        Game.Run("wait 1.5");
        // Title comes only after a further 1.5 s, two seconds after start.
        Assert.Equal("Title", Game.Scene);
    }

    // A server on this machine, reached as the game's data server through the HTTP proxy setting.
    static void WithServer(Func<string, string> answer, Action run)
    {
        // Port 0 lets the system choose a free port, read back from LocalEndpoint for the proxy
        // address.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Task.Run(() =>
        {
            try
            {
                // Serves one connection at a time until Stop makes AcceptTcpClient throw
                // SocketException, which ends the loop quietly.
                while (true)
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (NetworkStream stream = client.GetStream())
                    {
                        var reader = new StreamReader(stream);
                        // Only the request line goes to answer; header lines are read and dropped
                        // up to the blank line.
                        string request = reader.ReadLine();
                        while (reader.ReadLine() != "") { }
                        byte[] reply = Encoding.UTF8.GetBytes(answer(request));
                        stream.Write(reply);
                    }
            }
            catch (SocketException) { }
        });
        // The old proxy is restored in finally, so later tests lose the redirect even if run
        // throws.
        IWebProxy proxy = HttpClient.DefaultProxy;
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        try { run(); }
        finally
        {
            HttpClient.DefaultProxy = proxy;
            listener.Stop();
        }
    }

    /// <summary>
    /// Content-Length counts UTF-8 bytes, not chars, so an empty body gives 0, and Connection:
    /// close matches the server closing each socket after one reply.
    /// </summary>
    static string Reply(int code, string body) =>
        $"HTTP/1.1 {code} X\r\nContent-Length: {Encoding.UTF8.GetByteCount(body)}\r\nConnection: close\r\n\r\n{body}";

    [Fact]
    public void AStageTableThatTheServerRefusesFallsBackToTheBundledOne()
    {
        // Every request gets 404, so the table stays the bundled 55 rows and the top interstitial
        // count is 3.
        WithServer(request => Reply(404, ""), () =>
        {
            Game.Start();
            Game.Run("wait 2");
        });
        Assert.Equal(55, SplashManager.CsvDatas.Count);
        Assert.Equal(3, GlobalParams.DispTopInterstitialCount);
        Assert.Equal("Title", Game.Scene);
    }

    [Fact]
    public void TheServersTableAndSettingsReachTheGameAndPickTheAdsByWeight()
    {
        const string settings = @"{""camouflage"": true, ""top_interstitial_count"": 1, ""result_interstitial_count"": 2,
            ""gameRectangle_count"": 4, ""game_banner"": {""admob"": 0, ""adgeneration"": 5},
            ""game_rectangle"": {""admob"": 0, ""adgeneration"": 1}, ""result_rectangle"": {""admob"": 3, ""adgeneration"": 0},
            ""ranking"": false, ""gameRectangle_inteval"": {""admob"": 0, ""adgeneration"": 900}}";
        // Requests naming stage2.csv get a header plus one row; any other request gets the
        // settings JSON.
        WithServer(request => Reply(200, request.Contains("stage2.csv") ? "Level,Stage\n1,1,0,0,0,0,0,0,0,0,0,1,0,0,0,0,0,0,0,5,9\n" : settings), () =>
        {
            Game.Start();
            Game.Run("wait 2");
        });
        Assert.Equal(2, SplashManager.CsvDatas.Count);
        Assert.True(GlobalParams.IsCamouflage);
        Assert.Equal(2, GlobalParams.DispResultInterstitialCount);
        Assert.Equal(4, GlobalParams.DispGameRectangleCount);
        // The weights choose the network: game_banner 0 to 5 and game_rectangle 0 to 1 go to
        // adgeneration, and result_rectangle 3 to 0 goes to Admob.
        Assert.False(GlobalParams.IsFooterAdmob);
        Assert.False(GlobalParams.IsGameRectangleAdmob);
        Assert.True(GlobalParams.IsResultRectangleAdmob);
        // The interval is 900, the adgeneration value, matching the network chosen for the game
        // rectangle.
        Assert.Equal(900, GlobalParams.GameRectangleInterval);
        Assert.Equal("SP", ADG.ADGUnitySDK.AdType);
        Assert.Equal("RECT", ADGUnityGameRectSDK.AdType);
        Assert.Equal(new[] { 33, 768, 33, 320 }, ADGUnityGameRectSDK.Margin);
        Assert.Equal("Title", Game.Scene);
        // top_interstitial_count of 1 shows one interstitial by the time Title opens, and ranking
        // false hides the rank image and text.
        Assert.Equal(1, InterstitialAd.ShowCount);
        Assert.False(Game.Get<UnityEngine.UI.Image>("rank_image").enabled);
        Assert.False(Game.Get<UnityEngine.UI.Text>("stagerankText").enabled);
    }

    [Fact]
    public void SplashManagerAnswersTheAdSdkCallbacks()
    {
        Game.ToStage(1, 1);
        GameObject splash = GameObject.Find("SplashManager");
        // A no-fill callback starts one load, and an interstitial close starts a second.
        splash.SendMessage("ADGFailedToReceiveAd", "no fill");
        Assert.Equal(1, ADG.ADGUnitySDK.Loads);
        Game.ClearFirstStage();
        splash.SendMessage("ADGInterstitialClose", "closed");
        Assert.Equal(2, ADG.ADGUnitySDK.Loads);
        Game.Run("wait 1");
        Assert.Equal("Result", Game.Scene);
        Assert.True(ResultManager.IsClear);
    }

    [Fact]
    public void CreateBlockCsvReadAddsTheBundledTable()
    {
        Game.ToStage(1, 1);
        int before = SplashManager.CsvDatas.Count;
        // CsvRead appends rather than replaces: the count grows by 55 and the first new row is the
        // header.
        Game.Get<createBlock>("createBlock").CsvRead();
        Assert.Equal(before + 55, SplashManager.CsvDatas.Count);
        Assert.Equal("Level", SplashManager.CsvDatas[before][0]);
    }
}
