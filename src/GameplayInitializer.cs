/*
 * Loads the mode-specific script prefab for a match when the scene starts. It picks the prefab
 * from the first screen argument and instantiates it at the origin with no rotation.
 */
using UnityEngine;

public class GameplayInitializer : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
		// The argument and each MatchType value are compared as ints, and a value that matches
		// none of them loads nothing.
		if ((int)ScreenManager.Args[0] == (int)ScreenManager.MatchType.TUTORIAL) {
			Instantiate (Resources.Load("ScriptsTutorial", typeof(GameObject)), default(Vector3), default(Quaternion));
		} else if ((int)ScreenManager.Args[0] == (int)ScreenManager.MatchType.SINGLEPLAYER) {
			Instantiate (Resources.Load("ScriptsSingleplayer", typeof(GameObject)), default(Vector3), default(Quaternion));
		} else if ((int)ScreenManager.Args[0] == (int)ScreenManager.MatchType.MULTIPLAYER) {
			Instantiate (Resources.Load("ScriptsMultiplayer", typeof(GameObject)), default(Vector3), default(Quaternion));
		} else if ((int)ScreenManager.Args[0] == (int)ScreenManager.MatchType.TOURNAMENT) {
			// The tournament match type loads the "ScriptsFriend" prefab.
			Instantiate (Resources.Load("ScriptsFriend", typeof(GameObject)), default(Vector3), default(Quaternion));
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
