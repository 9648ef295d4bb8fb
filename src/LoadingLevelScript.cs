/*
 * Waits until the scene named by ScreenManager.NextScreen has fully streamed, then loads it,
 * drawing a "Loading" label meanwhile.
 */
using UnityEngine;

public class LoadingLevelScript : MonoBehaviour
{

    private string nextScreen;

    // Use this for initialization
    void Awake()
    {
        nextScreen = ScreenManager.NextScreen;
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // A progress of 1 means the scene is fully streamed.
        if (Application.GetStreamProgressForLevel(nextScreen) == 1)
        {
            Application.LoadLevel(nextScreen);
        }
    }

    public void OnGUI()
    {
        GUI.Label(new Rect(Screen.width * 0.5f, Screen.height * 0.5f, 300, 100), "Loading");
    }
}
