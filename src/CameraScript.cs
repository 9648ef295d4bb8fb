/*
 * Makes the orthographic camera follow the player while keeping its view inside the level
 * rectangle read from BoundaryScript.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {
    private GLPlayer player;
    float height;
    float width;
    float ratio;
    float boundariesHeight;
    float boundariesWidth;
    Camera cam;

    // Use this for initialization
    void Start () {
        height = GetComponent<Camera> ().orthographicSize;
        ratio = (float)Screen.width / (float)Screen.height;
        // orthographicSize is half the view height, so width is half the view width.
        width = height * ratio;
        BoundaryScript bs = GameObject.Find ("Boundaries").GetComponent<BoundaryScript> ();
        boundariesHeight = bs.levelSize.y;
        boundariesWidth = bs.levelSize.x;
    }

    // Update is called once per frame
    void Update () {
        float x = GameController.Instance.Player.Position.x;
        // Clamps the centre so the view edge stops at the level edge. With a 12-wide level and a
        // half-width of 5.33, x stays within plus or minus 0.67. If the view is wider than the
        // level, the Max line decides.
        x = Mathf.Min (boundariesWidth / 2 - width, x);
        x = Mathf.Max (-boundariesWidth / 2 + width, x);

        float y = GameController.Instance.Player.Position.y;
        y = Mathf.Min(boundariesHeight / 2 - height, y);
        y = Mathf.Max(-boundariesHeight / 2 + height, y);

        GetComponent<Camera>().transform.position = new Vector3(x, y, GetComponent<Camera>().transform.position.z);
    }
}
