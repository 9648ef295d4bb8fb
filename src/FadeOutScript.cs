using UnityEngine;

public class FadeOutScript : MonoBehaviour
{
    public Texture2D texture;   // Texture that will overlay the screen. This can be a black image or a loading graphic.
    private float startTime;    // Time at which the script is first run.
    public float duration = 2f;     // Duration is the time taken for the fade to happen (in seconds).
    // Use this for initialization
	void Start () {
        startTime = Time.time;  // Gets the current time.
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnGUI()
    {
        // Once the duration has passed, nothing is drawn at all and the screen stays fully
        // visible.
        if (Time.time - startTime < duration)     // If the time elapsed since the start time is smaller than the duration:
        {
            Color newColor = Color.black;  // Set the color to black
            // Alpha falls from 1 to 0 over the duration. Example: with the default 2 seconds,
            // alpha is 0.5 after 1 second.
            newColor.a = Mathf.Lerp(1, 0, (Time.time - startTime) / duration); // Lerp the alpha of the colour, so it goes from solid to invisible based on how much of the duration the script has run for.
            GUI.color = newColor;  // Apply that colour
            GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), texture); // Overlay the texture over the screen.
        }
    }
}
