/*
 * Dresses a character by swapping the sprites of its hat, glove and shorts renderers to the item
 * with a given id. Each setter takes a signed id: 0 leaves the current sprites untouched, a
 * negative id is drawn at alpha 0.7, and a positive id is drawn fully opaque. Renderers are found
 * with GameObject.Find using this object's name plus a fixed child path, so that name must be
 * unique in the scene and the children must exist under those names.
 */
using UnityEngine;

public class EquipmentScript : MonoBehaviour {

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
    
    }

    public void SetHats(int id) {
        if (id == 0) {
            return;
        }
        // The sign carries the locked state. For example, -1012 loads sprite "1012" from "hats"
        // and draws it at alpha 0.7.
        bool lvlLocked = id < 0;
        id = Mathf.Abs(id);
        SpriteRenderer hatSprite = GameObject.Find(this.gameObject.name + "/Head/Hat").GetComponent<SpriteRenderer>();
        hatSprite.sprite = SpriteHelper.LoadSpriteByName("hats", id.ToString());
        if (lvlLocked) {
            // Only alpha changes; the renderer's current red, green and blue are kept.
            hatSprite.color = new Color(hatSprite.color.r, hatSprite.color.g, hatSprite.color.b, 0.7f);
        } else {
            hatSprite.color = new Color(hatSprite.color.r, hatSprite.color.g, hatSprite.color.b, 1f);
        }
    }

    public void SetGloves(int id) {
        if (id == 0) {
            return;
        }
        bool lvlLocked = id < 0;
        id = Mathf.Abs(id);
        SpriteRenderer gloveSpriteRight = GameObject.Find(this.gameObject.name + "/ArmLowerRight/Glove").GetComponent<SpriteRenderer>();
        // Gloves come as a mirrored pair: id 2003 loads "2003_r" for the right forearm and
        // "2003_l" for the left.
        gloveSpriteRight.sprite = SpriteHelper.LoadSpriteByName("gloves", id.ToString() + "_r");
        SpriteRenderer gloveSpriteLeft = GameObject.Find(this.gameObject.name + "/ArmLowerLeft/Glove").GetComponent<SpriteRenderer>();
        gloveSpriteLeft.sprite = SpriteHelper.LoadSpriteByName("gloves", id.ToString() + "_l");
        if (lvlLocked) {
            gloveSpriteLeft.color = new Color(gloveSpriteLeft.color.r, gloveSpriteLeft.color.g, gloveSpriteLeft.color.b, 0.7f);
            gloveSpriteRight.color = new Color(gloveSpriteRight.color.r, gloveSpriteRight.color.g, gloveSpriteRight.color.b, 0.7f);
        } else {
            gloveSpriteLeft.color = new Color(gloveSpriteLeft.color.r, gloveSpriteLeft.color.g, gloveSpriteLeft.color.b, 1f);
            gloveSpriteRight.color = new Color(gloveSpriteRight.color.r, gloveSpriteRight.color.g, gloveSpriteRight.color.b, 1f);
        }
    }

    public void SetShorts(int id) {
        if (id == 0) {
            return;
        }
        bool lvlLocked = id < 0;
        id = Mathf.Abs(id);
        // Each leg has two shorts layers, ShortsO and ShortsF, and both use that side's sprite;
        // the body layers use the "_m" sprite.
        SpriteRenderer shortsSpriteOutRight = GameObject.Find(this.gameObject.name + "/LegUpperRight/ShortsO").GetComponent<SpriteRenderer>();
        shortsSpriteOutRight.sprite = SpriteHelper.LoadSpriteByName("shorts", id.ToString() + "_r");
        // If a child path is missing, Find returns null and the chained GetComponent throws.
        // Sprites already assigned above stay changed, and no alpha is applied.
        SpriteRenderer shortsSpriteInRight = GameObject.Find(this.gameObject.name + "/LegUpperRight/ShortsF").GetComponent<SpriteRenderer>();
        shortsSpriteInRight.sprite = SpriteHelper.LoadSpriteByName("shorts", id.ToString() + "_r");

        SpriteRenderer shortsSpriteOutLeft = GameObject.Find(this.gameObject.name + "/LegUpperLeft/ShortsO").GetComponent<SpriteRenderer>();
        shortsSpriteOutLeft.sprite = SpriteHelper.LoadSpriteByName("shorts", id.ToString() + "_l");
        SpriteRenderer shortsSpriteInLeft = GameObject.Find(this.gameObject.name + "/LegUpperLeft/ShortsF").GetComponent<SpriteRenderer>();
        shortsSpriteInLeft.sprite = SpriteHelper.LoadSpriteByName("shorts", id.ToString() + "_l");

        SpriteRenderer shortsSpriteOutBody = GameObject.Find(this.gameObject.name + "/Body/ShortsO").GetComponent<SpriteRenderer>();
        // For ids 3041 and 3045, only the outer body layer takes the left-leg sprite instead of
        // "_m"; the inner body layer keeps "_m".
        if (id == 3041 || id == 3045) {
            shortsSpriteOutBody.sprite = SpriteHelper.LoadSpriteByName("shorts", id.ToString() + "_l");
        } else {
            shortsSpriteOutBody.sprite = SpriteHelper.LoadSpriteByName("shorts", id.ToString() + "_m");
        }
        SpriteRenderer shortsSpriteInBody = GameObject.Find(this.gameObject.name + "/Body/ShortsF").GetComponent<SpriteRenderer>();
        shortsSpriteInBody.sprite = SpriteHelper.LoadSpriteByName("shorts", id.ToString() + "_m");

        // All six shorts renderers get the same alpha, so locked shorts fade as one piece.
        if (lvlLocked) {
            shortsSpriteOutLeft.color = new Color(shortsSpriteOutLeft.color.r, shortsSpriteOutLeft.color.g, shortsSpriteOutLeft.color.b, 0.7f);
            shortsSpriteOutRight.color = new Color(shortsSpriteOutRight.color.r, shortsSpriteOutRight.color.g, shortsSpriteOutRight.color.b, 0.7f);
            shortsSpriteInLeft.color = new Color(shortsSpriteInLeft.color.r, shortsSpriteInLeft.color.g, shortsSpriteInLeft.color.b, 0.7f);
            shortsSpriteInRight.color = new Color(shortsSpriteInRight.color.r, shortsSpriteInRight.color.g, shortsSpriteInRight.color.b, 0.7f);
            shortsSpriteOutBody.color = new Color(shortsSpriteOutBody.color.r, shortsSpriteOutBody.color.g, shortsSpriteOutBody.color.b, 0.7f);
            shortsSpriteInBody.color = new Color(shortsSpriteInBody.color.r, shortsSpriteInBody.color.g, shortsSpriteInBody.color.b, 0.7f);
        } else {
            shortsSpriteOutLeft.color = new Color(shortsSpriteOutLeft.color.r, shortsSpriteOutLeft.color.g, shortsSpriteOutLeft.color.b, 1f);
            shortsSpriteOutRight.color = new Color(shortsSpriteOutRight.color.r, shortsSpriteOutRight.color.g, shortsSpriteOutRight.color.b, 1f);
            shortsSpriteInLeft.color = new Color(shortsSpriteInLeft.color.r, shortsSpriteInLeft.color.g, shortsSpriteInLeft.color.b, 1f);
            shortsSpriteInRight.color = new Color(shortsSpriteInRight.color.r, shortsSpriteInRight.color.g, shortsSpriteInRight.color.b, 1f);
            shortsSpriteOutBody.color = new Color(shortsSpriteOutBody.color.r, shortsSpriteOutBody.color.g, shortsSpriteOutBody.color.b, 1f);
            shortsSpriteInBody.color = new Color(shortsSpriteInBody.color.r, shortsSpriteInBody.color.g, shortsSpriteInBody.color.b, 1f);
        }
    }
}
