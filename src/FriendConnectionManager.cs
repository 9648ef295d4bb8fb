using System;
using System.Text;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames;
using UnityEngine;

public class FriendConnectionManager : RealTimeMultiplayerListener
{
    //The level to load after the connection is established
    private int levelId = 1;

    //True once this player has sent an invitation
    private bool invitationSent = false;
    //True if this player sent the invitation, false if they are the one who accepted it
    private bool created = false;
    //The unique identifier for the current room
    private string roomId = null;
    //The server the room is running on
    private string serverLocation = null;

    public FriendConnectionManager()
	{
    }

    private static FriendConnectionManager instance = null;

    public static FriendConnectionManager Instance
    {
        get
        {
            // The instance is created on first access and shared from then on.
            if (instance == null)
            {
                instance = new FriendConnectionManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Call at the start so that we are prepared when an invitation is received
    /// </summary>
    public void Initialize()
    {
        // The invitation delegate is set in the configuration before Activate, so invitations
        // reach OnInvitationReceived.
        var config = new PlayGamesClientConfiguration.Builder().WithInvitationDelegate(OnInvitationReceived).Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
    }

    public void InviteFriend(int levelId, bool arcadeMode, bool specials)
    {
        this.levelId = levelId;
		this.arcadeMode = arcadeMode;
		this.specials = specials;
        // Clears the result of an earlier match so ConnectionFailed reflects only this attempt.
        connectionFailed = false;

        InfinarioController.Instance.ReportInvitationSentGame();

        Social.localUser.Authenticate((bool success) => {
            // A failed or cancelled sign-in sends nothing and leaves the saved flag as it was.
            if (!success)
            {
                return;
            }
            PreferencesManager.PlayerDefinition.signedInGPS = true;
            PreferencesManager.SavePlayerDefinition();
            created = true;
            invitationSent = true;

            // Exactly one opponent is requested, with variant 0. The singleton is passed as the
            // room listener.
            PlayGamesPlatform.Instance.RealTime.CreateWithInvitationScreen(minimumOpponents, maximumOpponents, 0, instance);
        });
    }

    public void AcceptFromInbox()
    {
        // As when accepting one invitation: ConnectionFailed reflects only this attempt, and this
        // player joins as the one who accepted.
        connectionFailed = false;
        created = false;
        Social.localUser.Authenticate((bool success) => {
            if (!success)
            {
                return;
            }
            PreferencesManager.PlayerDefinition.signedInGPS = true;
            PreferencesManager.SavePlayerDefinition();

            PlayGamesPlatform.Instance.RealTime.AcceptFromInbox(instance);
        });
    }

    private bool showingWaitingRoom = false;
    private Invitation pendingInvitation;
    private bool connectionFailed = false;

    //The number of opponents to look for - this needs to match what invites are sent.
    private const uint minimumOpponents = 1;
    private const uint maximumOpponents = 1;

    /// <summary>
    /// Call when the invitation is accepted
    /// </summary>
    public void AcceptInvitation()
    {
        // Take the invitation and clear the field before authenticating, so the callback accepts
        // this one even if a new invitation replaces pendingInvitation meanwhile. An invitation
        // this player sent earlier no longer makes it the creator.
        Invitation invitationToAccept = pendingInvitation;
        pendingInvitation = null;
        connectionFailed = false;
        created = false;

        Social.localUser.Authenticate((bool success) => {
            InfinarioController.Instance.ReportInvitationAcceptedGame();
            PlayGamesPlatform.Instance.RealTime.AcceptInvitation(invitationToAccept.InvitationId, instance);
        });
    }

    public void OnRoomConnected(bool success)
    {
        if (success)
        {
            // The host flag tells the loading screen which side created the match. The scene name
            // is built from the level, so levelId 3 loads "GamePlayLevel3".
            ScreenManager.LoadLevel("LoadingScreenFriend", created, roomId, arcadeMode, specials, "GamePlayLevel"
                + levelId);
        }
        else
        {
            // After a failed connection a new invitation can be sent or received.
            invitationSent = false;
            created = false;
            connectionFailed = true;
            //We failed to connect, so start listening to new invitations again:
            pendingInvitation = null;
        }
        showingWaitingRoom = false;
    }

    public void SendRoomId(string roomId)
    {
        // The sender keeps its own room id, since the 'r' check only fills a null roomId.
        this.roomId = roomId;
        //Let the other player know the room we are in so that we can communicate via
        //a consistent channel
        byte[] msgData = Encoding.UTF8.GetBytes("r" + roomId);

        //bool isReliable, byte[] data
        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, msgData);
    }

    public void SendServerRegion(string loc)
    {
        this.serverLocation = loc;
        //Let the other player know the server region we are using so that we can communicate via
        //a consistent channel
        byte[] msgData = Encoding.UTF8.GetBytes("s" + loc);

        //bool isReliable, byte[] data
        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, msgData);
    }

    public void SendLevelId(int level)
    {
        this.levelId = level;
        //Let the other player know the level to load
        byte[] msgData = Encoding.UTF8.GetBytes("l" + level);

        //bool isReliable, byte[] data
        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, msgData);
    }

	public void SendArcadeMode(bool arcadeMode)
	{
		this.arcadeMode = arcadeMode;
		//Let the other player know whether arcade mode is enabled
		byte[] msgData = Encoding.UTF8.GetBytes("a" + (arcadeMode ? "true" : "false"));

		//bool isReliable, byte[] data
		PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, msgData);
	}

	public void SendSpecials(bool specials)
	{
		this.specials = specials;
		//Let the other player know whether specials are enabled
		byte[] msgData = Encoding.UTF8.GetBytes("c" + (specials ? "true" : "false"));

		//bool isReliable, byte[] data
		PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, msgData);
	}

		//Called when a message is received
    public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
    {
        // Messages are one tag character followed by text: 'r' room, 's' server, 'l' level, 'a'
        // arcade, 'c' specials. For example "l12" sets level 12.
        if (data == null || data.Length == 0)
        {
            return;
        }

        //Parse room id
        string msg = Encoding.UTF8.GetString(data);

        if (string.IsNullOrEmpty(msg))
        {
            return;
        }

        // Only the first room id is kept; later 'r' messages are ignored until Disconnect clears
        // roomId for the next match.
        if (msg[0] == 'r' && roomId == null)
        {
            //Get the room id from the message
            roomId = msg.Substring(1);
            Debug.Log("ROOM " + roomId);
        }

        //Parse server location
        if (msg[0] == 's' && serverLocation == null)
        {
            //Get server location from the message
            serverLocation = msg.Substring(1);
            Debug.Log("SERVER LOCATION " + serverLocation);
        }

        //Parse level id
        if (msg[0] == 'l')
        {
            int parsedLevel;
            // A level that does not parse, such as "lx", leaves the previous levelId in place.
            if (Int32.TryParse(msg.Substring(1), out parsedLevel))
            {
                levelId = parsedLevel;
            }
        }

		//Parse arcade mode
		if (msg[0] == 'a')
		{
			// Anything other than exactly "true", including "True" or an empty value, turns arcade
			// mode off.
			arcadeMode = (msg.Substring(1) == "true") ? true : false;
			Debug.Log("ARCADE MODE " + arcadeMode);
		}

		//Parse specials
		if (msg[0] == 'c')
		{
			// Anything other than exactly "true" turns specials off.
			specials = (msg.Substring(1) == "true") ? true : false;
			Debug.Log("SPECIALS " + specials);
		}
    }

    public void OnLeftRoom()
    {
        invitationSent = false;
        // Leaving the room ends the match, so it is marked as failed and the Photon connection is
        // dropped.
        connectionFailed = true;
        PhotonNetwork.Disconnect();
    }

    public void OnParticipantLeft(Participant participant)
    {
        invitationSent = false;
        // Losing the opponent also ends the match, so it is marked as failed and the Photon
        // connection is dropped.
        connectionFailed = true;
        PhotonNetwork.Disconnect();
    }

    public void OnPeersConnected(string[] peers)
    {
    }

    public void OnPeersDisconnected(string[] peers)
    {
    }

    public void OnInvitationReceived(Invitation invitation, bool shouldAutoAccept)
    {
        if (shouldAutoAccept)
        {
            connectionFailed = false;
            created = false;
            // Cleared now, as in AcceptInvitation, so a newer invitation arriving meanwhile stays.
            pendingInvitation = null;
            Social.localUser.Authenticate((bool success) => {
                InfinarioController.Instance.ReportInvitationAcceptedGame();
                PlayGamesPlatform.Instance.RealTime.AcceptInvitation(invitation.InvitationId, instance);
            });
        }
        else
        {
            pendingInvitation = invitation;
        }
    }

    public Invitation PendingInvitation
    {
        get
        {
            return pendingInvitation;
        }
    }

    public void DeclineInvitation()
    {
        if (pendingInvitation != null)
        {
            // Capture before the field is cleared below, because the callback may run after
            // pendingInvitation is set to null.
            Invitation invitationToDecline = pendingInvitation;
            Social.localUser.Authenticate((bool success) => {
                InfinarioController.Instance.ReportInvitationDeclinedGame();
                PlayGamesPlatform.Instance.RealTime.DeclineInvitation(invitationToDecline.InvitationId);
            });
        }
        pendingInvitation = null;
    }

    //Called when the match ends
    public void Disconnect()
    {
        PlayGamesPlatform.Instance.RealTime.LeaveRoom();
        pendingInvitation = null;
        invitationSent = false;
        created = false;
        showingWaitingRoom = false;
        connectionFailed = false;
        roomId = null;
    }

    public void OnRoomSetupProgress(float progress)
    {
        // Setup progress can be reported many times, so the waiting room is opened only once.
        // OnRoomConnected and Disconnect reset the flag.
        if (!showingWaitingRoom)
        {
            showingWaitingRoom = true;
            PlayGamesPlatform.Instance.RealTime.ShowWaitingRoomUI();
        }
    }

    public string RoomId
    {
        get
        {
            return roomId;
        }
    }

    public bool InvitationSent
    {
        get
        {
            return invitationSent;
        }
    }

	bool arcadeMode = false;
	public bool ArcadeModeEnabled 
	{ 
		get 
		{
			return arcadeMode;
		} set 
		{
			arcadeMode = value;
		}
	}

	bool specials = false;
	public bool SpecialsEnabled
	{ 
		get 
		{
			return specials;
		} set 
		{
			specials = value;
		}
	}

    public bool ConnectionFailed
    {
        get
        {
            return connectionFailed;
        }
    }
}
