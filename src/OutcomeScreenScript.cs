/// <summary>
/// Holds the game types the loading screens write into ScreenManager.Args[0]. GameplayInitializer
/// reads the same number back as ScreenManager.MatchType, so the order matches that enum: a friend
/// match is the TOURNAMENT type there and loads "ScriptsFriend".
/// </summary>
public class OutcomeScreenScript
{
	public enum GameType
	{
		TUTORIAL,
		SINGLE_PLAYER,
		ONLINE_MULTIPLAYER,
		FRIEND_MULTIPLAYER
	}
}
