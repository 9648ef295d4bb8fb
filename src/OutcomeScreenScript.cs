/// <summary>
/// Holds the game types the loading screens write into ScreenManager.Args[0]. GameplayInitializer
/// reads the same number back as ScreenManager.MatchType, so the order matches that enum: a friend
/// match is the TOURNAMENT type there and loads "ScriptsFriend". They start at 3, so that a menu
/// loaded after a match without args of its own does not read one as MainMenuScreen's popup code 1 or 2.
/// </summary>
public class OutcomeScreenScript
{
	public enum GameType
	{
		TUTORIAL = 3,
		SINGLE_PLAYER,
		ONLINE_MULTIPLAYER,
		FRIEND_MULTIPLAYER
	}
}
