// Stand-in for the Google Play Games plugin (GooglePlayGames, .BasicApi, .BasicApi.Multiplayer),
// written from the game's calls. Sign-in goes through Social.localUser; achievements and boards are
// noticed and answered with success. Real-time rooms are a game's server, so they are plain and
// local: the friend is a remote peer (FriendPeer) that the host's input and the tests act for.
using System;
using System.Collections.Generic;
using System.Text;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Participant
    {
        public string DisplayName { get; internal set; }
        internal string ParticipantId { get; set; }
    }

    public class Invitation
    {
        public string InvitationId { get; internal set; }
        public Participant Inviter { get; internal set; }
    }

    public interface RealTimeMultiplayerListener
    {
        void OnRoomSetupProgress(float percent);
        void OnRoomConnected(bool success);
        void OnLeftRoom();
        void OnParticipantLeft(Participant participant);
        void OnPeersConnected(string[] participantIds);
        void OnPeersDisconnected(string[] participantIds);
        void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
    }

    public interface IRealTimeMultiplayerClient
    {
        void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener);
        void AcceptFromInbox(RealTimeMultiplayerListener listener);
        void AcceptInvitation(string invitationId, RealTimeMultiplayerListener listener);
        void DeclineInvitation(string invitationId);
        void ShowWaitingRoomUI();
        void SendMessageToAll(bool reliable, byte[] data);
        void LeaveRoom();
    }
}

namespace GooglePlayGames.BasicApi
{
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);

    public class PlayGamesClientConfiguration
    {
        internal InvitationReceivedDelegate invitationDelegate;

        public class Builder
        {
            private readonly PlayGamesClientConfiguration config = new PlayGamesClientConfiguration();

            public Builder WithInvitationDelegate(InvitationReceivedDelegate invitationDelegate)
            {
                config.invitationDelegate = invitationDelegate;
                return this;
            }

            public PlayGamesClientConfiguration Build() { return config; }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform instance;
        internal PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration();
        private readonly RealTimeClient realTime = new RealTimeClient();

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance.configuration = configuration;
        }

        public static PlayGamesPlatform Activate() { return Instance; }

        public IRealTimeMultiplayerClient RealTime { get { return realTime; } }

        /// <summary>True once Social.localUser has signed in.</summary>
        public bool IsAuthenticated() { return Engine.SignedIn; }

        public void SignOut()
        {
            Engine.SignedIn = false;
            Engine.Notice("signed out");
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            Engine.Notice("achievement " + achievementID + " incremented by " + steps);
            callback(true);
        }

        public void ShowLeaderboardUI(string leaderboardId) { Engine.Notice("leaderboard shown: " + leaderboardId); }
    }

    /// <summary>The game's side of a real-time room with the friend.</summary>
    internal class RealTimeClient : IRealTimeMultiplayerClient
    {
        internal RealTimeMultiplayerListener listener;
        internal bool inRoom, invitationOpen;

        public void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
        {
            this.listener = listener;
            invitationOpen = true;
            Engine.Notice("friend invited");
        }

        public void AcceptFromInbox(RealTimeMultiplayerListener listener)
        {
            Engine.Notice("invitations inbox shown");
            if (FriendPeer.invitation != null)
            {
                AcceptInvitation(FriendPeer.invitation.InvitationId, listener);
            }
        }

        public void AcceptInvitation(string invitationId, RealTimeMultiplayerListener listener)
        {
            if (FriendPeer.invitation == null || FriendPeer.invitation.InvitationId != invitationId)
            {
                Engine.Notice("invitation " + invitationId + " is gone");
                return;
            }
            FriendPeer.invitation = null;
            this.listener = listener;
            Engine.Notice("invitation accepted");
            Connect();
        }

        internal void Connect()
        {
            invitationOpen = false;
            inRoom = true;
            listener.OnRoomSetupProgress(50);
            listener.OnRoomConnected(true);
        }

        public void DeclineInvitation(string invitationId)
        {
            if (FriendPeer.invitation != null && FriendPeer.invitation.InvitationId == invitationId)
            {
                FriendPeer.invitation = null;
            }
            Engine.Notice("invitation declined");
        }

        public void ShowWaitingRoomUI() { Engine.Notice("waiting room shown"); }

        public void SendMessageToAll(bool reliable, byte[] data)
        {
            if (!inRoom)
            {
                return;
            }
            string message = Encoding.UTF8.GetString(data);
            FriendPeer.Received.Add(message);
            Engine.Notice("friend got '" + message + "'");
        }

        /// <summary>The room is left; OnLeftRoom follows at the end of the frame, once the caller is done.</summary>
        public void LeaveRoom()
        {
            invitationOpen = false;
            if (!inRoom)
            {
                return;
            }
            inRoom = false;
            Engine.Notice("left the friend room");
            RealTimeMultiplayerListener left = listener;
            Action callback = null;
            callback = delegate
            {
                Engine.FrameEnded -= callback;
                left.OnLeftRoom();
            };
            Engine.FrameEnded += callback;
        }
    }

    /// <summary>The friend: a remote peer that invites, answers the game's invitation, sends messages and leaves.</summary>
    public static class FriendPeer
    {
        internal static Invitation invitation;
        private static int invitations;
        private static readonly Participant friend = new Participant { ParticipantId = "friend" };

        /// <summary>The messages the game sent to the friend's room.</summary>
        public static readonly List<string> Received = new List<string>();

        private static RealTimeClient Client { get { return (RealTimeClient)PlayGamesPlatform.Instance.RealTime; } }

        /// <summary>
        /// The friend invites the game's player to a match in one of the levels; the invitation reaches
        /// the game's invitation delegate.
        /// </summary>
        public static void Invite(string inviterName, int level = 1, bool autoAccept = false)
        {
            friend.DisplayName = inviterName;
            PhotonPeer.Scene = "GamePlayLevel" + level;
            invitation = new Invitation { InvitationId = "invitation" + (++invitations), Inviter = friend };
            InvitationReceivedDelegate received = PlayGamesPlatform.Instance.configuration.invitationDelegate;
            Engine.Notice("invitation from " + inviterName);
            if (received != null)
            {
                received(invitation, autoAccept);
            }
        }

        /// <summary>The friend answers the game's invitation: the room connects, or fails when declined.</summary>
        public static bool Answer(bool accept)
        {
            if (!Client.invitationOpen)
            {
                Engine.Notice("friend: no invitation to answer");
                return false;
            }
            if (accept)
            {
                Client.Connect();
            }
            else
            {
                Client.invitationOpen = false;
                Client.listener.OnRoomConnected(false);
            }
            return true;
        }

        /// <summary>A message from the friend ('r' room, 's' region, 'l' level, 'a' arcade, 'c' specials). With 'r' the
        /// friend, as the inviting side, has made that hidden Photon room first.</summary>
        public static bool Send(string message)
        {
            if (!Client.inRoom)
            {
                Engine.Notice("friend: not in a room with the game");
                return false;
            }
            if (message.StartsWith("r"))
            {
                PhotonPeer.Create(message.Substring(1), false, null);
            }
            Client.listener.OnRealTimeMessageReceived(true, friend.ParticipantId, Encoding.UTF8.GetBytes(message));
            return true;
        }

        /// <summary>The friend leaves the room: OnParticipantLeft.</summary>
        public static void Leave()
        {
            if (Client.inRoom)
            {
                Client.inRoom = false;
                Client.listener.OnParticipantLeft(friend);
            }
            PhotonPeer.Leave();
        }
    }
}
