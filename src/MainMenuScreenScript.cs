/// <summary>
/// Holds the states a scene passes to the menu in ScreenManager.Args[0]. MainMenuScreen reads the
/// number as its popup counter, where 1 counts toward the share window.
/// </summary>
public class MainMenuScreenScript
{
	public enum StateType
	{
		ONLINE = 1
	}
}
