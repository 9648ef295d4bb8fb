/*
 * Online tournament flows are played through the League screen against a fake network peer.
 * Seasons and awards are read back from PreferencesManager. The tests also cover matchmaking, the
 * host's fight loop, wins, forfeits and cancels, the online counter and the XP a loser gets.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class OnlineTests
{
    /// <summary>A player with a profile in the League, tournament 1's season started and saved as given.</summary>
    private static Play League(System.Action<PlayerDefinition> saved = null, System.Action<MultiplayerTournamentProgress> progress = null)
    {
        return new Play(p =>
        {
            p.nick = "Rocky";
            if (saved != null) saved(p);
            // Tournament 1 is saved as entered and played once before the game starts, so the
            // League opens on a running season.
            MultiplayerTournamentProgress first = new MultiplayerTournamentProgress(1) { entered = true, tournamentPlayedTimes = 1 };
            if (progress != null) progress(first);
            PreferencesManager.SaveMultiplayerTournamentProgress(first);
        }).Do("click ONLINE Tournament", "click League");
    }

    /// <summary>Into a fight as the room's creator (the host), the peer joining.</summary>
    private static Play HostFight(Play play)
    {
        // The frame counts carry the fight through the ready phase. The closing PLAYING check
        // means callers begin mid-fight as host.
        play.Do("click Play Next Match", "frames 5", "peer join", "frames 760", "peer ready", "frames 5");
        Assert.Equal(GameController.GameState.PLAYING, GameController.Instance.State);
        return play;
    }

    /// <summary>
    /// The host plays as player 1, so the peer is always player 2.
    /// </summary>
    private static GLPlayer Peer { get { return GameController.Instance.Players[2]; } }

    [Fact]
    public void StartingASeasonPaysItsPriceAndIsDisabledWhileLockedOrShortOfCoins()
    {
        // With tournament 1 completed once, i_right opens tournament 2, which has not started yet.
        Play play = League(p => p.money = 50, t => t.tournamentCompletedTimes = 1).Do("click i_right");
        Assert.True(Play.Shows("Not started"));
        // Starting the season costs 30 coins (50 down to 20) and saves tournament 2 as entered.
        play.Do("click 30 - Start season");
        Assert.True(Play.Shows("Season 1"));
        Assert.Equal(20, Play.Saved.money);
        Assert.True(PreferencesManager.LoadMultiplayerTournamentProgress(2).entered);

        // The next tournament's start button is disabled.
        play.Do("click i_right");
        Assert.False(Engine.Screen.First(c => c.Text.Contains("Start season")).Enabled);
    }

    [Fact]
    public void OpeningTheLeagueGivesEachAwardOncePerSeasonAndRaisesTheLevel()
    {
        // With 3 games won, opening the League gives 20 coins and 60 XP (130 to 190). That raises
        // the level to 1, records one medal and posts the level to the leaderboard.
        Play play = League(p => { p.ptsXP = 130; p.signedInGPS = true; }, t => t.gamesWon = 3);
        Assert.True(Play.Shows("Congratulations!"));
        Assert.Equal(20, Play.Saved.money);
        Assert.Equal(190, Play.Saved.ptsXP);
        Assert.Equal(1, Play.Saved.lvl);
        Assert.Equal(1, PreferencesManager.LoadMultiplayerTournamentProgress(1).tournamentMedalTimes);
        Assert.True(Play.Noticed("score 1 to YOUR_LEADERBOARD_ID_CURRENT_LEVEL"));

        // The medal count is saved, so reopening after a restart gives nothing more.
        play.Restart().Do("click ONLINE Tournament", "click League");
        Assert.Equal(20, Play.Saved.money);
        Assert.False(Play.Shows("Congratulations!"));
    }

    [Fact]
    public void PlayNextMatchNeedsANetworkAndMatchesLeft()
    {
        Play play = League().Do("network off", "click Play Next Match");
        Assert.True(Play.Shows("No Internet Connection!"));

        // With no matches left, the play button shows the limit text and is disabled.
        League(p => p.remainingMatches = 0);
        Assert.False(Engine.Screen.First(c => c.Text == "You reached limit today").Enabled);
    }

    [Fact]
    public void MatchmakingJoinsAWaitingPeerOrCreatesARoomForOne()
    {
        // Because a peer is already waiting, this player joins its room as player 2 and the fight
        // setup is sent by RPC.
        League().Do("peer wait 1", "click Play Next Match", "frames 5");
        Assert.Equal("GamePlayLevel1", Engine.SceneName);
        Assert.Equal(2, GameController.Instance.Player.PlayerId);
        Assert.Contains(PhotonPeer.Received, r => r.StartsWith("rpc SetupFight"));

        // With nobody waiting, a room is created; this player is player 1 and sees the peer's
        // name.
        Play play = League().Do("click Play Next Match", "frames 5");
        Assert.Contains(Engine.Screen, c => c.Text.StartsWith("Room created. Waiting for someone to join"));
        play.Do("peer join", "frames 5");
        Assert.Equal("GamePlayLevel1", Engine.SceneName);
        Assert.Equal(1, GameController.Instance.Player.PlayerId);
        Assert.Equal("PEER", Peer.Name);
    }

    [Fact]
    public void TheFightStartsWhenBothAreReadyAndTheHostComputesIt()
    {
        Play play = League().Do("click Play Next Match", "frames 5", "peer join", "frames 2");
        Assert.True(Play.Shows("Ready to fight?"));
        play.Do("frames 760");
        Assert.True(Play.Shows("Waiting for the opponent"));
        // Once the peer is ready and sends its control input, the host creates the peer's ragdoll.
        // The host also applies the force, which pushes the peer's arm toward negative x.
        play.Do("peer ready", "frames 160", "peer control 1 1", "frames 2");
        Assert.Contains(PhotonPeer.Received, r => r.StartsWith("instantiate RagdollPhotonOpponent4(2"));
        // A contact lowers the peer's life, and the host sends the new value by RPC.
        Assert.True(Engine.FindPart("2/ArmLowerRight").GetComponent<Rigidbody2D>().appliedForce.x < 0);

        play.Do("contact 1/ArmLowerRight 2/Head");
        Assert.True(Peer.Life < Peer.LifeFull);
        Assert.Contains(PhotonPeer.Received, r => r.StartsWith("rpc RPCUpdatePlayerLife(2"));
    }

    [Fact]
    public void AWinIsRecordedOncePaysCoinsAndXpAndSpendsADailyMatch()
    {
        Play play = HostFight(League());
        Peer.Life = 1;
        // A second contact 30 frames later must not count the win again. There is one win, one
        // game played, 15 coins, 45 XP, one daily match used and exactly one RPCGameFinished.
        play.Do("contact 1/ArmLowerRight 2/Head", "frames 30", "contact 1/ArmLowerRight 2/Head");
        Assert.True(Play.Shows("You won!"));
        Assert.Equal(15, Play.Saved.money);
        Assert.Equal(45, Play.Saved.ptsXP);
        Assert.Equal(9, Play.Saved.remainingMatches);
        Assert.Equal(1, PreferencesManager.LoadMultiplayerTournamentProgress(1).gamesWon);
        Assert.Equal(1, PreferencesManager.LoadMultiplayerOverallTournamentProgress().gamesPlayed);
        Assert.Single(PhotonPeer.Received, r => r.StartsWith("rpc RPCGameFinished"));

        play.Do("click Continue");
        Assert.Equal("Menu", Engine.SceneName);
        Assert.Equal(2, ScreenManager.Args[0]);
    }

    [Fact]
    public void TheHostsArmorMakesItUntouchableNotInvisible()
    {
        // Special 1 is triggered by a touch 1600 frames in. It makes the host untouchable but not
        // invisible and is sent by RPC.
        Play play = HostFight(League(p => p.specialSkillId = 1)).Do("frames 1600", "touch 20 50", "release");
        Assert.True(GameController.Instance.Player.untouchable);
        Assert.False(GameController.Instance.Player.Invisible);
        Assert.Contains(PhotonPeer.Received, r => r.StartsWith("rpc RPCSetUntouchable(1)"));
    }

    [Fact]
    public void ASilentPeerForfeitsAndAPauseForfeitsThePlayer()
    {
        // 360 silent frames from the peer give the host the win.
        Play play = HostFight(League()).Do("peer silent", "frames 360");
        Assert.True(Play.Shows("You won!"));

        // Pausing counts as a lost connection and a loss, with no XP.
        play = HostFight(League()).Do("pause");
        Assert.True(Play.Shows("Connection lost") && Play.Shows("You lost"));
        Assert.Equal(1, PreferencesManager.LoadMultiplayerTournamentProgress(1).gamesLost);
        Assert.Equal(0, Play.Saved.ptsXP);
        // A lost match leaves the rate popup counter at 0.
        play.Do("resume", "click Continue", "click Continue");
        Assert.Equal("Menu", Engine.SceneName);
        Assert.Equal(0, Play.Saved.popupsRateCounter);
    }

    [Fact]
    public void CancellingMatchmakingDisconnectsAndReturnsToTheMenuAsOnline()
    {
        // Cancelling returns to the menu in the ONLINE state and reports the cancel with "user" as
        // the reason.
        League().Do("click Play Next Match", "click Cancel");
        Assert.Equal("Menu", Engine.SceneName);
        Assert.Equal((int)MainMenuScreenScript.StateType.ONLINE, ScreenManager.Args[0]);
        Assert.Contains(Engine.Notices, n => n.Contains("online_game_canceled") && n.Contains("user"));
    }

    [Fact]
    public void TheMenuShowsWhoIsOnlineAndSomeoneWaiting()
    {
        // When alone, the menu shows 1 online. A waiting peer makes it 2, shows "Someone waiting"
        // and plays a sound.
        Play play = new Play().Do("frames 2");
        Assert.True(Play.Shows("1 Online"));
        Assert.False(Play.Shows("Someone waiting"));
        play.Do("peer wait 1");
        Assert.True(Play.Shows("2 Online") && Play.Shows("Someone waiting"));
        Assert.True(Play.Noticed("sound power_up_green"));
    }

    [Theory]
    [InlineData(0.6f, 40)]
    [InlineData(0.4f, 20)]
    public void TheLoserGetsXpForTheDamageDone(float damage, int xp)
    {
        // With the other arguments fixed, a damage share of 0.6 gives 40 XP and 0.4 gives 20.
        Assert.Equal(xp, GLRewardCalculator.calculateXpPoints(2, 60, 0, damage, 2, 1));
    }
}
