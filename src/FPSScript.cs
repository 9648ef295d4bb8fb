using UnityEngine;

/// <summary>
/// Averages per-frame FPS over updateInterval seconds.
/// </summary>
public class FPSScript : MonoBehaviour {
    public float updateInterval = 0.5f;
    float accum = 0f;
    int frames = 0;
    float timeleft;
    string fpsText = string.Empty;

	// Use this for initialization
	void Start () {
        timeleft = updateInterval;
	}
	
	// Update is called once per frame
	void Update () {
        timeleft -= Time.deltaTime;
        // Each frame adds timeScale/deltaTime, so at 60 fps and time scale 1 it adds 60. It adds
        // zero while paused, when deltaTime is zero too.
        accum += Time.deltaTime > 0 ? Time.timeScale / Time.deltaTime : 0;
        ++frames;

        if (timeleft <= 0.0) {
            // This is the mean of per-frame rates: frames of 0.01 s and 0.03 s average to about
            // 66.67, not 50.
            float fps = accum / frames;
            fpsText = System.String.Format("{0:F2} FPS", fps);
            timeleft = updateInterval;
            accum = 0f;
            frames = 0;
        }
	}


    void OnGUI() {
        GUI.Label(new Rect(0f, 0f, 100f, 100f), fpsText);
    }
}
