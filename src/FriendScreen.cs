/*
 * Lets a player signed in to Google Play Games pick an unlocked tournament, set the arcade and
 * special-skill toggles, and invite a friend or accept a pending invitation through
 * FriendConnectionManager. The constructor loads each tournament's multiplayer progress into
 * progresses, parallel to tournaments, and decides which tournaments are unlocked. The left column
 * pages through the unlocked tournaments with arrow buttons. The right column holds the toggles
 * and the sign-in, invite and cancel controls. Players without pro see how many online matches
 * they have left today, and the invite button is disabled once that count reaches zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using System;
using UnityEngine.SocialPlatforms;

public class FriendScreen : MenuScreen
{
    private string[] skillsLabels = new string[] { "Energy\nball", "Armor", "Invisibility" };
    private string[] difficultyLabels = new string[] { "Easy", "Medium", "Hard", "Brutal" };
    private List<GLTournament> tournaments = new List<GLTournament>();
    private List<string> tournamentLabels = new List<string>();
    /// <summary>
    /// Only the first this many tournaments in list order are marked Available.
    /// </summary>
    public static int AVAILABLE_LEVELS = 3;

    private MultiplayerTournamentProgress progress; 
    private bool useMyPlayer;

    private bool specialSkillsEnabled;
    private bool arcadeModeEnabled;

    private int skillId;
    private int difficultyId1;
    private int difficultyId2;
    private int difficultyId3;
    private int scenario;
    /// <summary>
    /// Count of unlocked tournaments; the arrow buttons keep selectedTournament between 0 and this
    /// count minus one.
    /// </summary>
    private int unlockedLevelsCount;
    /// <summary>
    /// Progress for each tournament at the same index as in tournaments, read with a cast to
    /// MultiplayerTournamentProgress.
    /// </summary>
    private ArrayList progresses = new ArrayList();

    private int unlockedCount;

    /// <summary>
    /// Position of the shown tournament in tournaments and progresses.
    /// </summary>
    private int selectedTournament;

    public FriendScreen()
    {
        OnScreenChanged();

        tournaments = TournamentsManager.AvailableTournaments();
        MultiplayerTournamentProgress previous = null;
        int index = 0;
        foreach (var t in tournaments)
        {
            MultiplayerTournamentProgress pr = null;
            pr = PreferencesManager.LoadMultiplayerTournamentProgress(t.TournamentId);
            progresses.Add(pr);
            index++;

            // The first tournament is unlocked without conditions, and each later one when the
            // tournament before it was completed at least once. With A completed once and B never,
            // A and B unlock but C does not, giving a count of 2.
            if (index == 1 || (previous != null && previous.tournamentCompletedTimes > 0))
            {
                progress = pr;
                t.Unlocked = true;
                unlockedLevelsCount++;
            }

            // Available depends only on position, not on unlocking.
            if (index <= AVAILABLE_LEVELS)
            {
                t.Available = true;
            }

            previous = pr;
        }
    }
    
    protected override void LeftColumn()
    {
        // Uses the same index into both parallel lists.
        var selectedTournamentInst = tournaments[selectedTournament];
        var localProgress = (MultiplayerTournamentProgress)progresses[selectedTournament];

        GUILayout.BeginHorizontal();
        
        // At the first tournament the left arrow is disabled, and Mathf.Max also keeps the index
        // from going below 0.
        if (selectedTournament == 0)
        {
            GUI.enabled = false;
        }

        if (GUILayout.Button(i_left,  new GUILayoutOption[] { GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio) }))
        {
            selectedTournament--;
            selectedTournament = Mathf.Max(0, selectedTournament);
        }
        GUI.enabled = true;
        GUILayout.Space(10 * ratio);
        // At the last unlocked tournament the right arrow is disabled, and Mathf.Min keeps the
        // index within the unlocked range.
        if (selectedTournament == unlockedLevelsCount - 1)
        {
            GUI.enabled = false;
        }
        if (GUILayout.Button(i_right, new GUILayoutOption[] { GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio) }))
        {
            selectedTournament++;
            selectedTournament = Mathf.Min(unlockedLevelsCount - 1, selectedTournament);
        }
        GUI.enabled = true;
        GUILayout.Space(10 * ratio);
        GUILayout.Label(selectedTournamentInst.Name,Menu.Instance.frameStyle,
            new GUILayoutOption[] { GUILayout.Width(126 * ratio), GUILayout.Height(57 * ratio) });
        GUILayout.EndHorizontal();

        GUILayout.Space(10 * ratio);
		GUIStyle bgStyle = new GUIStyle();
		// Loads the tournament's icon on every GUI pass, by a path built from its TournamentId.
		Texture2D logoTexture = (Texture2D)Resources.Load("Icons/i_level" + selectedTournamentInst.TournamentId, typeof(Texture2D));
        GUILayout.Label(logoTexture, bgStyle,
            new GUILayoutOption[] { GUILayout.Width(260 * ratio), GUILayout.Height(124 * ratio) });
        GUI.enabled = true;
        GUILayout.Space(10 * ratio);

        GUILayout.Label("",
            new GUILayoutOption[] { GUILayout.Height(57 * ratio) });

        GUILayout.Space(10 * ratio);

        // Without sign-in, or while an invitation is out, an empty label of the same height takes
        // the inbox button's place so the layout does not shift.
        if (!PlayGamesPlatform.Instance.IsAuthenticated())
        {
            GUILayout.Label("", bgStyle, new GUILayoutOption[] { GUILayout.Height(57 * ratio) });
        }
        else if (!FriendConnectionManager.Instance.InvitationSent )
        {
            var invitationsInboxLabel = "Invitations inbox";
            if (FriendConnectionManager.Instance.PendingInvitation != null)
            {
                // Shows " (1)" when FriendConnectionManager holds a pending invitation.
                invitationsInboxLabel += " (1)";
            }
            if (GUILayout.Button(invitationsInboxLabel, new GUILayoutOption[] { GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio) }))
            {
                FriendConnectionManager.Instance.AcceptFromInbox();
            }
        }
        else
        {
            GUILayout.Label("", bgStyle, new GUILayoutOption[] { GUILayout.Height(57 * ratio) });
        }
        GUILayout.Space(10 * ratio);
        if (playerDef.hasPro)
        {
            GUILayout.Label(string.Empty, bgStyle, new GUILayoutOption[] { GUILayout.Height(57 * ratio) });

        }
        else
        {
            GUILayout.BeginHorizontal();
            // Players without pro see their remaining online matches and a button to the coins
            // screen.
            GUILayout.Label("Remaining\nonline matches today: " + playerDef.remainingMatches, Menu.Instance.emptyStyle, new GUILayoutOption[] { GUILayout.Width(190 * ratio), GUILayout.Height(57 * ratio) });
            GUILayout.Space(10 * ratio);
            if (GUILayout.Button("PRO", Menu.instance.greyButtonStyle, new GUILayoutOption[] { GUILayout.Width(60 * ratio), GUILayout.Height(57 * ratio) }))
            {
				NextScreen(new CoinsScreen(), this);				
            }
            GUILayout.EndHorizontal();

        }
    }

    protected override void RightColumn()
    {
        GUILayout.BeginHorizontal();
        arcadeModeEnabled = GUILayout.Toggle(arcadeModeEnabled, string.Empty, new GUILayoutOption[] { GUILayout.Width(64 * ratio), GUILayout.Height(57 * ratio) });
        GUILayout.Space(10 * ratio);
        GUILayout.Label("Arcade mode", Menu.Instance.emptyStyle, new GUILayoutOption[] { GUILayout.Width(190 * ratio), GUILayout.Height(57 * ratio) });
        GUILayout.EndHorizontal();
        GUILayout.Space(10 * ratio);

        GUILayout.BeginHorizontal();
        specialSkillsEnabled = GUILayout.Toggle(specialSkillsEnabled, string.Empty, new GUILayoutOption[] { GUILayout.Width(64 * ratio), GUILayout.Height(57 * ratio) });
        GUILayout.Space(10 * ratio);
        GUILayout.Label("Special skills", Menu.Instance.emptyStyle, new GUILayoutOption[] { GUILayout.Width(190 * ratio), GUILayout.Height(57 * ratio) });
        GUILayout.EndHorizontal();

        GUILayout.Space(10 * ratio);
        GUILayout.Label(string.Empty,
            new GUILayoutOption[] { GUILayout.Height(57 * ratio) });
        GUILayout.Space(10 * ratio);
        // The status line and the button below both switch on the same states: not signed in,
        // invitation sent, or ready to invite.
        if (!PlayGamesPlatform.Instance.IsAuthenticated())
        {
            GUILayout.Label("To play with friends \nyou need to sign in", Menu.Instance.emptyStyle, new GUILayoutOption[] { GUILayout.Height(57 * ratio) });
        }
        else if (FriendConnectionManager.Instance.InvitationSent)
        {
            GUILayout.Label("Invitation sent", new GUILayoutOption[] { GUILayout.Height(57 * ratio) });
        }
        else
        {
            GUILayout.Label(string.Empty,
            new GUILayoutOption[] { GUILayout.Height(57 * ratio) });
        }

        
        GUILayout.Space(10 * ratio);

        if (!PlayGamesPlatform.Instance.IsAuthenticated())
        {
            if (GUILayout.Button("Sign in", Menu.Instance.yellowButtonStyle,
                new GUILayoutOption[] { GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio) }))
            {
                // The callback initializes FriendConnectionManager whether or not sign-in
                // succeeded.
                Social.localUser.Authenticate(delegate(bool success)
                {
                    FriendConnectionManager.Instance.Initialize();
                });
            }
        }
        else if (FriendConnectionManager.Instance.InvitationSent)
        {
           
            if (GUILayout.Button("Cancel invitation",
                new GUILayoutOption[] { GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio) }))
            {
                FriendConnectionManager.Instance.Disconnect();
            }
        }
        else
        {
            var inviteLabel = "Invite Friend";
            // Without pro and with no matches left, the invite button is disabled and its label
            // changes; GUI.enabled is turned back on after the branch.
            if (!playerDef.hasPro && playerDef.remainingMatches <= 0)
            {
                GUI.enabled = false;
                inviteLabel = "You reached limit today";
            }
            if (GUILayout.Button(inviteLabel, Menu.Instance.yellowButtonStyle,
                new GUILayoutOption[] { GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio) }))
            {
                // Passes the tournament as a one-based position together with the two toggles.
                FriendConnectionManager.Instance.InviteFriend(selectedTournament + 1, arcadeModeEnabled, specialSkillsEnabled);
            }
        }
       
        GUI.enabled = true;
        GUILayout.Space(10);
        GUILayout.BeginHorizontal();
        GUILayout.Label(string.Empty);
        if (GUILayout.Button(i_back, Menu.Instance.greyButtonStyle,
            new GUILayoutOption[] { GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio) }))
        {
            PreviousScreen();
        }
        GUILayout.EndHorizontal();
    }

    protected override void OnScreenChanged()
    {
        progress = PreferencesManager.LoadSingleplayerOverallProgress();
    }
}
