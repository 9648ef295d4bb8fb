using UnityEngine;

/// <summary>
/// Tells whether the device has a network to play online with.
/// </summary>
public class InternetChecker
{
	public static bool InternetAllowed()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
