/*
 * Turns each 2D collision into either an obstacle count in the game report or a hit message for
 * the shared HitManager. The tag of each Rigidbody2D is read as a numeric player id. The hit is
 * sent with the first contact's normal as its direction and the small hit strength.
 */
using UnityEngine;

public class DefenseHitManager : MonoBehaviour
{
    const float MEDIUM_HIT = 100f;
    const float SMALL_HIT = 30f;

    float lastHitTime;


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter2D(Collider2D c)
    {
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Collisions are handled only while a GameController exists and its player id is at most
        // 1; otherwise nothing is counted or sent.
        if(GameController.Instance == null || GameController.Instance.Player.PlayerId > 1)
        {
            return;
        }
        
        Collider2D collider2D = collision.collider;
        ContactPoint2D contact = collision.contacts[0];

        // An obstacle contact only increments the report counter and never produces a hit.
        if(collider2D.tag.Equals("Obstacle"))
        {
            GameController.Instance.Report.obstaclesHit ++;
            return;
        }

        Rigidbody2D defenderBody = contact.collider.GetComponent<Rigidbody2D>();
        Rigidbody2D attackerBody = contact.otherCollider.GetComponent<Rigidbody2D>();

        Vector2 vectorForce = collision.contacts[0].normal;

        // Both tags must parse as integers, such as "2". A non-numeric tag throws, and the empty
        // catch drops the hit without a trace.
        try
        {
            int idAttacker = System.Convert.ToInt32(attackerBody.tag);
            int idDefender = System.Convert.ToInt32(defenderBody.tag);
            // SendMessage passes this array as one argument to a method named Hit. Its order is
            // attacker body, normal, SMALL_HIT, false, attacker id, defender id, defender body.
            HitManager.Instance.SendMessage("Hit", new object[] { attackerBody, vectorForce, SMALL_HIT, false, idAttacker, idDefender, defenderBody });
        }
        catch
        {
        }
    }
}
