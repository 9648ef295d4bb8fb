/*
 * Covers rules the main menu applies at start-up and when returning from a match. These are the
 * daily match count checked against a server date served by a local HTTP listener, the share and
 * rate windows that appear on certain returns, and the rotation of interstitial ads.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class MenuRulesTests
{
    /// <summary>Starts the game with time.php answering this many days ago (null: the request fails).</summary>
    private static void StartWithServerDay(int? daysAgo, Action<PlayerDefinition> saved)
    {
        // The previous value is kept so the finally block can restore it for the other tests.
        string hosts = Environment.GetEnvironmentVariable("WWW_HOSTS");
        HttpListener server = new HttpListener();
        // Each run picks a random port, so runs that overlap are unlikely to clash.
        int port = new System.Random().Next(20000, 60000);
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        // Answers only the first request, with the Unix time in seconds of now minus daysAgo days.
        Task.Run(delegate
        {
            HttpListenerContext context = server.GetContext();
            byte[] body = System.Text.Encoding.UTF8.GetBytes(DateTimeOffset.UtcNow.AddDays(-daysAgo.GetValueOrDefault()).ToUnixTimeSeconds().ToString());
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        });
        // Points the host the menu requests to the listener. For null it points to port 1 instead,
        // where the listener is not running, so the request fails.
        Environment.SetEnvironmentVariable("WWW_HOSTS", "menu-host.example=127.0.0.1:" + (daysAgo == null ? 1 : port));
        try
        {
            new Play(saved);
        }
        finally
        {
            // Closing the listener and restoring the variable always runs, even if starting the
            // game throws.
            server.Close();
            Environment.SetEnvironmentVariable("WWW_HOSTS", hosts);
        }
    }

    [Theory]
    [InlineData(0, 4)]
    [InlineData(1, 10)]
    [InlineData(null, 4)]
    public void TheServerDateRestoresTheOldCountOnlyWhenItDiffersFromTheStoredDate(int? daysAgo, int remaining)
    {
        // Four matches are stored. Same day keeps 4, a day earlier gives a fresh 10, and a failed
        // request keeps 4.
        StartWithServerDay(daysAgo, p => p.remainingMatches = 4);
        Assert.Equal(remaining, Play.Saved.remainingMatches);
    }

    [Fact]
    public void TheShareWindowShowsOnTheSecondReturnFromOnlineAndPaysFourGold()
    {
        Play play = new Play();
        // The first return as ONLINE asks for an ad but shows no share window.
        ScreenManager.LoadLevel("Menu", (int)MainMenuScreenScript.StateType.ONLINE);
        play.Do("frames 1");
        Assert.False(Play.Shows("No players online?"));
        Assert.True(Play.Noticed("ad asked"));
        // The second return shows the window, and sharing from it adds 4 gold (2 to 6) and closes
        // it.
        ScreenManager.LoadLevel("Menu", (int)MainMenuScreenScript.StateType.ONLINE);
        play.Do("frames 2");
        Assert.True(Play.Shows("No players online?"));
        play.Do("click Share App on FB");
        Assert.Equal(6, Play.Saved.gold);
        Assert.False(Play.Shows("No players online?"));
    }

    [Fact]
    public void TheRateWindowShowsOnTheFourthReturnAfterAWin()
    {
        Play play = new Play();
        // The fourth return with argument 2, the after-win value, shows the rate window.
        for (int i = 0; i < 4; i++)
        {
            ScreenManager.LoadLevel("Menu", 2);
            play.Do("frames 2");
        }
        Assert.True(Play.Shows("Do you like the game?"));
        // Agreeing opens the store page and sends the popup_rate_accept event.
        play.Do("click Sure");
        Assert.True(Play.Noticed("URL opened: market://details?id=com.example.ragdollfighter"));
        Assert.Contains(Engine.Notices, n => n.Contains("popup_rate_accept"));
    }

    [Fact]
    public void TheInterstitialRotatesBetweenAdServicesForFreePlayersOnly()
    {
        // Starting with adsCounter 2, consecutive returns ask the two ad services in turn.
        Play play = new Play(p => p.adsCounter = 2);
        ScreenManager.LoadLevel("Menu", 2);
        play.Do("frames 2");
        Assert.True(Play.Noticed("ad asked: AdBuddiz"));
        ScreenManager.LoadLevel("Menu", 2);
        play.Do("frames 2");
        Assert.True(Play.Noticed("ad asked: Unity Ads"));

        // A PRO player gets no ad at all.
        play = new Play(p => p.hasPro = true);
        ScreenManager.LoadLevel("Menu", 2);
        play.Do("frames 2");
        Assert.False(Play.Noticed("ad asked"));
    }
}
