/*
 * Friend matches are driven end to end through Play scripts. "click" presses a labelled control,
 * "peer" makes the fake friend invite, accept, join, decline, send or go silent, and "frames"
 * advances the game. The tests check each scene change, which player number each side gets, and
 * what a finished or failed match leaves behind in the save. FriendConnectionRulesTests skips the
 * screens and feeds FriendConnectionManager raw messages and room callbacks. That shows how each
 * message letter and each connection event changes its state.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class FriendTests
{
    /// <summary>
    /// Giving a nick first means the profile screen is skipped; the optional callback edits the
    /// save before the game starts.
    /// </summary>
    private static Play FriendScreen(System.Action<PlayerDefinition> saved = null)
    {
        return new Play(p => { p.nick = "Rocky"; if (saved != null) saved(p); }).Do("click Match with friend");
    }

    private static bool Loading(string text)
    {
        // Matches on the start of the text, so a label that carries a changing ending still
        // counts.
        return Engine.Screen.Any(c => c.Text.StartsWith(text));
    }

    /// <summary>From the friend screen: invite, the friend accepts and joins; both ready, the fight is on.</summary>
    private static Play InvitedFight(Play play)
    {
        // This is the full path from invitation to fight. The closing PLAYING check means every
        // caller starts with a fight already running.
        play.Do("click Invite Friend", "peer accept", "frames 5", "peer join", "frames 770", "peer ready", "frames 5");
        Assert.Equal(GameController.GameState.PLAYING, GameController.Instance.State);
        return play;
    }

    [Fact]
    public void SigningInShowsTheInviteControls()
    {
        Play play = FriendScreen(p => p.adsCounter = 5);
        Assert.True(Play.Shows("To play with friends you need to sign in"));
        play.Do("click Sign in");
        Assert.True(Play.Shows("Invite Friend"));
        Assert.True(Play.Shows("Invitations inbox"));
    }

    [Fact]
    public void AnInvitationTheFriendAcceptsLeadsToAFightInTheChosenLevel()
    {
        // Sending the invitation must show the waiting notice before the friend answers.
        Play play = FriendScreen().Do("click Invite Friend");
        Assert.True(Play.Shows("Invitation sent"));
        play.Do("peer accept", "frames 5");
        Assert.Equal("LoadingScreenFriend", Engine.SceneName);
        // These are the first letters of the five messages sent to the friend, in order. The rules
        // test below shows r carrying the room id, l the level, a arcade mode and c specials.
        Assert.Equal(new[] { "r", "s", "l", "a", "c" }, FriendPeer.Received.Select(m => m.Substring(0, 1)));
        play.Do("peer join", "frames 5");
        Assert.Equal("GamePlayLevel1", Engine.SceneName);
        Assert.IsType<GameControllerFriend>(GameController.Instance);
        // The side that sent the invitation plays as player 1.
        Assert.Equal(1, GameController.Instance.Player.PlayerId);
    }

    [Fact]
    public void ThereIsNoInvitingPastTheDailyLimitAndAnInvitationCanBeCancelled()
    {
        FriendScreen(p => p.remainingMatches = 0);
        // With no daily matches left, the invite control shows the limit text and cannot be
        // pressed.
        Assert.False(Engine.Screen.First(c => c.Text == "You reached limit today").Enabled);

        Play play = FriendScreen().Do("click Invite Friend", "click Cancel invitation");
        Assert.True(Play.Shows("Invite Friend"));
        // An acceptance that arrives after cancelling must not leave the menu.
        play.Do("peer accept");
        Assert.Equal("Menu", Engine.SceneName);
    }

    [Fact]
    public void AcceptingTheFriendsInvitationJoinsItsRoomAndFightsInItsLevel()
    {
        // The number after the name picks the level, so this invitation leads to GamePlayLevel2.
        Play play = new Play().Do("peer invite Bob 2");
        Assert.True(Play.Shows("You have an invitation to a friend online match from Bob."));
        // Only a room message from the inviter starts the join. "atrue" turns arcade mode on
        // first.
        play.Do("click Accept", "peer send atrue", "peer send rFriendRoom", "frames 5");
        Assert.Equal("GamePlayLevel2", Engine.SceneName);
        Assert.Equal(2, GameController.Instance.Player.PlayerId);
        // With arcade mode received as "true", power-ups must be left enabled.
        Assert.False(GameController.Instance.PowerUpsDisabled);
    }

    [Fact]
    public void TheInboxAcceptsAnInvitationThatCameWhileTheGameWasClosed()
    {
        Play play = new Play();
        // The invitation arrives before the restart. Afterwards it must not pop up on its own and
        // is reached only through the inbox.
        FriendPeer.Invite("Bob");
        play.Restart().Do("click Match with friend");
        Assert.False(Play.Shows("You have an invitation to a friend online match from Bob."));
        // The invitation named no level, so the fight is in level 1.
        play.Do("click Invitations inbox", "peer send rFriendRoom", "frames 5");
        Assert.Equal("GamePlayLevel1", Engine.SceneName);
    }

    [Fact]
    public void DeclinesGoBothWays()
    {
        // Declining must both notify the inviter and send an analytics event.
        Play play = new Play().Do("peer invite Bob", "click Decline");
        Assert.True(Play.Noticed("invitation declined"));
        Assert.Contains(Engine.Notices, n => n.Contains("invitation_declined"));
        Assert.False(Play.Shows("You have an invitation to a friend online match from Bob."));

        // When the friend declines, the screen must go back to Invite Friend. A later invitation
        // from the friend must still work in full.
        play.Do("click Match with friend", "click Invite Friend", "peer decline");
        Assert.True(Play.Shows("Invite Friend"));
        Assert.Equal("Menu", Engine.SceneName);
        play.Do("peer invite Bob 2", "click Accept", "peer send rBobRoom", "frames 5");
        Assert.Equal("GamePlayLevel2", Engine.SceneName);
        Assert.Equal(2, GameController.Instance.Player.PlayerId);
    }

    [Fact]
    public void AcceptingAnInvitationWhileOwnIsPendingJoinsAsTheOneInvited()
    {
        // If the player accepts someone else's invitation while their own is still pending, they
        // join as player 2, not as the host.
        FriendScreen().Do("click Invite Friend", "peer invite Bob 2", "click Accept", "peer send rBobRoom", "frames 5");
        Assert.Equal("GamePlayLevel2", Engine.SceneName);
        Assert.Equal(2, GameController.Instance.Player.PlayerId);
    }

    [Fact]
    public void TheEndSpendsADailyMatchLeavesTheRoomAndPaysNothing()
    {
        Play play = InvitedFight(FriendScreen());
        // Setting the opponent to 1 life means the single contact that follows ends the fight.
        GameController.Instance.Players[2].Life = 1;
        play.Do("contact 1/ArmLowerRight 2/Head");
        Assert.True(Play.Shows("You won!"));
        // A friend match uses one daily match (10 down to 9) but pays no coins and no XP.
        Assert.Equal(9, Play.Saved.remainingMatches);
        Assert.Equal(0, Play.Saved.money);
        Assert.Equal(0, Play.Saved.ptsXP);
        Assert.True(Play.Noticed("left the friend room"));
        play.Do("click Continue");
        Assert.Equal("Menu", Engine.SceneName);
        // Continue opens the menu with argument 2, the same value the menu tests use for a return
        // after a win.
        Assert.Equal(2, ScreenManager.Args[0]);
    }

    [Fact]
    public void AForfeitWinStaysAWin()
    {
        // If the friend goes silent for 400 frames in a fight, the player wins by forfeit.
        // Continue still passes the win value 2.
        InvitedFight(FriendScreen()).Do("peer silent", "frames 400", "click Continue");
        Assert.Equal(2, ScreenManager.Args[0]);
    }

    [Fact]
    public void AFailedConnectionOffersAWayBackToAWorkingMenu()
    {
        // The friend accepts but never joins, so after 1500 frames the connection counts as
        // failed. The menu reached from there must still open Training.
        Play play = FriendScreen().Do("click Invite Friend", "peer accept", "frames 1500");
        Assert.True(Play.Shows("Connection failed."));
        play.Do("click Back to menu", "click Training");
        Assert.True(Play.Shows("Play"));

        // A friend who leaves before joining also ends in failure.
        play = FriendScreen().Do("click Invite Friend", "peer accept", "peer leave");
        Assert.True(Play.Shows("Connection failed."));
    }

    [Fact]
    public void AfterAMatchALaterInvitationIsAcceptedAndLoadsWithoutFailing()
    {
        Play play = InvitedFight(FriendScreen());
        GameController.Instance.Players[2].Life = 1;
        play.Do("contact 1/ArmLowerRight 2/Head", "click Continue");
        FriendPeer.Invite("Bob", 1, true);
        play.Do("frames 5");
        Assert.Equal("LoadingScreenFriend", Engine.SceneName);
        Assert.True(Loading("Loading game"));
        // Skip(5) passes over the five messages of the first match. The later invitation must load
        // without sending a room message of its own.
        Assert.DoesNotContain(FriendPeer.Received.Skip(5), m => m.StartsWith("r"));
    }
}

/// <summary>
/// Calls FriendConnectionManager directly, without any screens, to pin down how it parses messages
/// and which flags each connection event sets or clears.
/// </summary>
public class FriendConnectionRulesTests
{
    private static void Receive(FriendConnectionManager manager, string message)
    {
        // Wraps text as UTF-8 bytes, the way a real-time message arrives, always as reliable and
        // from the sender "friend".
        manager.OnRealTimeMessageReceived(true, "friend", System.Text.Encoding.UTF8.GetBytes(message));
    }

    [Fact]
    public void MessagesSetTheFirstRoomTheLevelWhenItParsesAndTheModesOnlyForExactlyTrue()
    {
        // The Play object is not kept and is created only for its side effects.
        new Play();
        FriendConnectionManager manager = new FriendConnectionManager();
        // "lx" does not parse as a number, so level 3 stays. RoomB arrives after RoomA, so RoomA
        // is kept. The empty message must be ignored without throwing.
        Receive(manager, "l3");
        Receive(manager, "lx");
        Receive(manager, "rRoomA");
        Receive(manager, "rRoomB");
        Receive(manager, "atrue");
        Receive(manager, "cTrue");
        Receive(manager, string.Empty);
        Assert.Equal("RoomA", manager.RoomId);
        Assert.True(manager.ArcadeModeEnabled);
        // "cTrue" is not exactly "true", so specials stay off, while "atrue" turns arcade mode on.
        Assert.False(manager.SpecialsEnabled);
        // Once the room connects, the parsed level is passed on as the fifth scene argument,
        // "GamePlayLevel3".
        manager.OnRoomConnected(true);
        Assert.Equal("GamePlayLevel3", ScreenManager.Args[4]);

        // Disconnecting clears the room id, so the next room message is accepted again.
        manager.Disconnect();
        Assert.Null(manager.RoomId);
        Receive(manager, "rRoomB");
        Assert.Equal("RoomB", manager.RoomId);
    }

    [Fact]
    public void TheInvitationStateFollowsTheRoomAndEveryNewAttemptStartsWithoutAFailure()
    {
        new Play();
        FriendConnectionManager manager = FriendConnectionManager.Instance;
        manager.InviteFriend(1, false, false);
        Assert.True(manager.InvitationSent);
        // A failed room connection clears the invitation and marks the connection as failed.
        manager.OnRoomConnected(false);
        Assert.False(manager.InvitationSent);
        Assert.True(manager.ConnectionFailed);

        // Leaving the room keeps the failure. Each new attempt clears it, whether accepting from
        // the inbox or inviting again, and a participant leaving sets it again.
        manager.OnLeftRoom();
        Assert.True(manager.ConnectionFailed);
        manager.AcceptFromInbox();
        Assert.False(manager.ConnectionFailed);
        manager.OnParticipantLeft(null);
        Assert.True(manager.ConnectionFailed);
        manager.InviteFriend(1, false, false);
        Assert.False(manager.ConnectionFailed);
    }
}
