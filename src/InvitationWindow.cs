/*
 * Shows the friend-match invitation held by FriendConnectionManager and names who sent it. The
 * player can accept or decline through the manager's Instance, and either choice hides the window.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;

public class InvitationWindow: BaseWindow
{
	private FriendConnectionManager friendConnectionManager;

	public InvitationWindow(Rect rect, FriendConnectionManager friendConnectionManager): base(rect)
	{
		this.friendConnectionManager = friendConnectionManager;
	}

	public override void drawContent(int windowID)
	{
		Invitation invitation = friendConnectionManager.PendingInvitation;
		// With no pending invitation the window hides itself, but the rest of this frame is still
		// drawn, which is why the name lookup below guards against null.
		if (invitation == null)
			Showing = false;

		caption = "Invitation to friend match!";
		
		GUILayout.Space(20*ratio);
		// Falls back to "someone" when the invitation, its inviter or the display name is missing.
		string inviterName = (invitation != null && invitation.Inviter != null && invitation.Inviter.DisplayName != null) ? invitation.Inviter.DisplayName : "someone";
		GUILayout.Label("You have an invitation to a friend online match from " + inviterName + ".", labelStyle, GUILayout.Width(260*ratio), GUILayout.Height(124*ratio));
		
		GUILayout.Space(10*ratio);
		
		if (GUILayout.Button("Accept", Menu.Instance.yellowButtonStyle, GUILayout.Width(260*ratio), GUILayout.Height(57*ratio))) 
		{
			Showing = false;
			FriendConnectionManager.Instance.AcceptInvitation();
		}
		
		GUILayout.Space(10*ratio);
		
		if (GUILayout.Button("Decline", GUILayout.Width(260*ratio), GUILayout.Height(57*ratio))) 
		{
			Showing = false;
			FriendConnectionManager.Instance.DeclineInvitation();
		}
	}
}
