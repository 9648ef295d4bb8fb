/*
 * Draws the main menu through two paths: immediate-mode OnGUI buttons placed from the screen
 * centre, and the MenuScreen DoDrawGUI layout hook. DoDrawGUI routes the player to profile,
 * tournament or training screens by calling NextScreen with this screen as the previous one. Start
 * records the start time and prepares a sign-in callback.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;


public class MainMenuScreen2 : MenuScreen
{
	System.Action<bool> mAuthCallback;
	private float startTime;
	public Texture2D texture;	


	public void Start()
	{
		startTime = Time.time;

		mAuthCallback = (bool success) =>
		{
			if (success)
			{
			}
		};

	}

    public void Update()
    {
		
     }
   

    

    public void OnGUI()
    {
        // The Rect origin is the screen centre, so the 300 by 100 button extends right and down
        // from it. The Login button sits 200 pixels higher.
        if (GUI.Button(new Rect(Screen.width * 0.5f, Screen.height * 0.5f, 300, 100), "Play"))
        {
            
        }

        if (GUI.Button(new Rect(Screen.width * 0.5f, Screen.height * 0.5f  -200, 300, 100), "Login"))
        {
			PreferencesManager.LoadPlayerDefinition();
        }
    }
	protected override void DoDrawGUI()
	{
		if (GUILayout.Button("Online Tournament", GUILayout.Width(200), GUILayout.Height(100)))
		{
			// Only a null nick sends the player to ProfileScreen first; any other nick, even an
			// empty one, opens tournament selection.
			string nick = PreferencesManager.PlayerDefinition.nick;
				Debug.Log(nick);
				if(nick == null){
					NextScreen(new ProfileScreen(), this);
				}
				else{
					NextScreen(new TournamentSelectionScreen(), this);
				}
           
		}

        if (GUILayout.Button("Load", GUILayout.Width(200), GUILayout.Height(100)))
        {
                Debug.Log(PreferencesManager.PlayerDefinition);

        }

		if (GUILayout.Button("Training", GUILayout.Width(200), GUILayout.Height(100)))
		{
			object[] args = new object[0];
            NextScreen(new TrainingScreen(),this);

		}
      
	}
    
	protected override void OnScreenChanged()
	{

	}

	void DoSignOut()
	{
		GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
	}

}
