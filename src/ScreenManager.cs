/*
 * Loads scenes and passes data between them in static fields that survive the scene change. The
 * loading-screen variants store the target scene name in NextScreen and load a loading scene
 * instead. The overloads with arguments store an array that the next scene can read through Args.
 */
using UnityEngine;

public static class ScreenManager
{
    /// <summary>
    /// The match modes GameplayInitializer reads back from Args[0]; the loaders write
    /// OutcomeScreenScript.GameType there, so the two enums keep the same numbers, from 3.
    /// </summary>
    public enum MatchType
    {
        TUTORIAL = 3,
        SINGLEPLAYER,
        MULTIPLAYER,
        TOURNAMENT
    }

    public static void LoadLevelWithLoadingScreen(string levelName)
    {
        nextScreen = levelName;
        Application.LoadLevel("LoadingScreen");
    }

	public static void LoadLevelWithLoadingScreenMultiplayer(string levelName, object[] args)
    {
		ScreenManager.args = args;
        nextScreen = levelName;
        Application.LoadLevel("LoadingScreenMultiplayer");
	}

	public static void LoadLevelWithLoadingScreenSingleplayer(string levelName, object[] args)
	{
		ScreenManager.args = args;
		nextScreen = levelName;
		Application.LoadLevel("LoadingScreenSingleplayer");
	}

	public static void LoadLevel(string levelName, params object[] args)
    {
		ScreenManager.args = args;
		Application.LoadLevel(levelName);
	}

    /// <summary>
    /// Args keeps its old value, so a scene loaded this way sees the previous call's arguments. A
    /// call with only a name resolves to this overload, not the params one.
    /// </summary>
    public static void LoadLevel(string levelName)
    {
        Application.LoadLevel(levelName);
    }

    public static string NextScreen
    {
        get
        {
            return nextScreen;
        }
    }

	public static object[] Args {
		get {
			return args;
		}
	}
	
    private static string nextScreen;
	private static object[] args;
}
