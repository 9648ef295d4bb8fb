/*
 * Builds four box colliders on its own GameObject that form a closed frame around the playable
 * rectangle, and exposes them through read-only properties. They are created in Awake, so other
 * scripts' Start methods, such as the camera and car setup, can already find them.
 */
using UnityEngine;

public class BoundaryScript : MonoBehaviour {
    public Vector2 levelSize = new Vector2(12f, 9f);
    public Vector2 levelOffset = new Vector2(0f, 0f);

    private BoxCollider2D topWall;
    private BoxCollider2D bottomWall;
    private BoxCollider2D leftWall;
    private BoxCollider2D rightWall;

    // Use this for initialization
    void Start ()
    {
    }

    void Awake() {
        topWall = this.gameObject.AddComponent<BoxCollider2D>();
        bottomWall = this.gameObject.AddComponent<BoxCollider2D>();
        leftWall = this.gameObject.AddComponent<BoxCollider2D>();
        rightWall = this.gameObject.AddComponent<BoxCollider2D>();

        // x*2, y;
        // x, y*2;
        topWall.offset = new Vector2(levelOffset.x, levelSize.y + levelOffset.y);
        // Each wall is as thick as the level size on its axis and is centred one full size away,
        // so its inner edge sits at half the size. With the default 12 by 9, the top wall spans y
        // 4.5 to 13.5. The top and bottom walls are twice as wide, which closes the corners.
        topWall.size = new Vector2(levelSize.x * 2, levelSize.y);
        // Component.tag is the GameObject's tag, so all four assignments set the same tag.
        topWall.tag = "Obstacle";
        bottomWall.offset = new Vector2(levelOffset.x, -levelSize.y + levelOffset.y);
        bottomWall.size = new Vector2(levelSize.x * 2, levelSize.y);
        bottomWall.tag = "Obstacle";
        leftWall.offset = new Vector2(levelOffset.x - levelSize.x, levelOffset.y);
        leftWall.size = new Vector2(levelSize.x, levelSize.y * 2);
        leftWall.tag = "Obstacle";
        rightWall.offset = new Vector2(levelOffset.x + levelSize.x, levelOffset.y);
        rightWall.size = new Vector2(levelSize.x, levelSize.y * 2);
        rightWall.tag = "Obstacle";
    }

    // Update is called once per frame
    void Update () {
    }

    public BoxCollider2D TopWall {
        get {
            return topWall;
        }
    }

    public BoxCollider2D BottomWall {
        get {
            return bottomWall;
        }
    }

    public BoxCollider2D LeftWall {
        get {
            return leftWall;
        }
    }

    public BoxCollider2D RightWall {
        get {
            return rightWall;
        }
    }
}
