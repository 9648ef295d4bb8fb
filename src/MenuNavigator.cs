/*
 * Opens menu screens by instantiating canvas prefabs loaded by name from Resources. The tournament
 * entry sends a player with no stored nick to the profile canvas instead.
 */
using UnityEngine;

public class MenuNavigator : MonoBehaviour {

    // Use this for initialization
    void Start () 
    {
     
    }
      
    public void setMainMenuScreen(){

        InstantiateScreen ("MainMenuCanvas");
    }

    public void setTrainingScreen(){

		InstantiateScreen("TrainingCanvas");
    }

    public void setProfileScreen(){

        InstantiateScreen ("ProfileCanvas");
    }

	public void setTournamentScreen(){
		
		string nickName = PreferencesManager.PlayerDefinition.nick;
		Debug.Log (nickName);
		Debug.Log ("Selderel");
		if (nickName == null) {
           InstantiateScreen("ProfileCanvas");
		}
		else{
			InstantiateScreen("TournamentCanvas");
		}
         
    }

    void InstantiateScreen(string screenName){
    	// If no resource has this name, Resources.Load returns null and Instantiate fails. Each
    	// call adds a new canvas and removes none.
    	GameObject screen = (GameObject)Instantiate(Resources.Load(screenName,typeof(GameObject)));
    }
  

}
