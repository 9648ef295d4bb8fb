/*
 * Handles ragdoll hits on the peer that owns the ragdoll. A hit pushes the struck body. On the
 * receiving side it applies damage, combos and life changes through the game controller, which
 * mirrors them to the other peers. Repeated hits between the same ordered pair of players within
 * half a second are ignored, and Update resets stale combos on the peer whose local player id is
 * 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HitManager : Photon.MonoBehaviour {

    public static float DEFAULT_COMBO_SECONDS = 10f;
    public static float DEFAULT_COMBO_STEP_SECONDS = 1f;
    private static HitManager instance;
    /// <summary>
    /// Keyed by the numeric tag of each child body; filled only when this view belongs to the local
    /// peer.
    /// </summary>
    private Dictionary<int, Rigidbody2D> rigidBodies = new Dictionary<int, Rigidbody2D>();
    /// <summary>
    /// Key is the (player hit, hitter) id pair stored as a Vector2; value is the time of the last
    /// accepted hit.
    /// </summary>
    private Dictionary<Vector2, float> recentHits = new Dictionary<Vector2, float>();
    private float recentHitTime;
    private GameController gameController;
    private bool isPlayer;

    private float hitTime;
    private float hitDeltaTime;

    // Use this for initialization
    void Start () {
        gameController = GameController.Instance;
        instance = this;
        if (photonView != null && photonView.isMine)
        {
            ArrayList rigidBodiesAL = new ArrayList(gameObject.GetComponentsInChildren<Rigidbody2D>());

            foreach (Rigidbody2D body in rigidBodiesAL)
            {
                rigidBodies.Add(System.Convert.ToInt32(body.tag), body);
            }

            isPlayer = true;
        }
    }
    
    /// <summary>
    /// Args must be ordered as body, direction, strength, hit flag, the two player ids and the
    /// attacked body, or the casts throw.
    /// </summary>
    private void Hit(object[] args)
    {
        Rigidbody2D player1Body = (Rigidbody2D)args[0];
        Vector2 direction = (Vector2)args[1];
        float strength = (float)args[2];
        bool player1Hit = (bool)args[3];
        int player1Id = (int)args[4];
        int player2Id = (int)args[5];
        Rigidbody2D attackedBody = (Rigidbody2D)args[6];

        GLPlayer player1 = null;
        GLPlayer player2 = null;
        gameController.Players.TryGetValue(player1Id, out player1);
        gameController.Players.TryGetValue(player2Id, out player2);

        // Nothing happens once either player has no life left.
        if (player1.Life <= 0f || player2.Life <= 0f)
            return;

        if (player1Hit && recentlyHit(player1Id, player2Id))
            return;

        // Untouchable players are not pushed when hit, but pushback on the attacker always
        // applies.
        if (!player1.untouchable || !player1Hit)
            player1Body.AddForce(new Vector2(direction.x * strength, direction.y * strength), ForceMode2D.Impulse);

        if (player1Hit)
        {
            if (!player1.untouchable)
            {
                player1.applyDamage(player2.HitLvl, 1, player2.Combo, player2.SelectedGloves.skillImprovedAmount, player2.IsKicking);
                gameController.IncommingHit(player1.PlayerId, player1Body.position, player2.IsKicking);
                
                gameController.UpdatePlayerLife(player1.PlayerId, player1.Life);
                gameController.Report.incommingHits++;


                player1.Combo = 0;
                gameController.UpdatePlayerCombo(player1.PlayerId, player1.Combo);

                player2.Combo++;
                player2.LastComboTime = Time.time;
                gameController.UpdatePlayerCombo(player2.PlayerId, player2.Combo);
                

                if (player1.Life <= 0)
                {
                    gameController.GameFinished(player1.PlayerId);
                }
            }
        }
        else
        {
            if (!player1.untouchable)
            {
                // Only Head and Body count as landed hits; any other body part is recorded as a
                // hit on defense.
                if (attackedBody.gameObject.name == "Head" || attackedBody.gameObject.name == "Body")
                {
                    gameController.OutgoingHit(player1.PlayerId, attackedBody.position, player1.IsKicking);
                    gameController.Report.outgoingHits++;

                    gameController.Report.combos++;

                    if (gameController.Report.maxCombo < player1.Combo)
                    {
                        gameController.Report.maxCombo = player1.Combo;
                    }

                }
                else
                {
                    gameController.Report.defenseHits++;
                    gameController.DefenseHit(player1Body.position);
                }
            }
        }

        hitTime = Time.time;
    }

    private bool recentlyHit(int player1, int player2)
    {
        Vector2 hitPair = new Vector2(player1, player2);
        float lastHit = 0;

        recentHits.TryGetValue(hitPair, out lastHit);

        // An unknown pair gives lastHit 0. For hits at 3.0 s and 3.3 s, the second is ignored
        // because 0.3 < 0.5, and only accepted hits update the stored time.
        if (Time.time - lastHit < 0.5f)
        {
            return true;
        }
        else
        {
            updateRecentHits(player1, player2);
            return false;
        }
    }

    private void updateRecentHits(int player1, int player2)
    {
        recentHitTime = Time.time;
        Vector2 hitPair = new Vector2(player1, player2);

        if(recentHits.ContainsKey(hitPair))
        {
            recentHits[hitPair] = Time.time;
        }
        else
        {
            recentHits.Add(hitPair, Time.time);
        }
    }

    #region combos

    // Update is called once per frame
    void Update()
    {
        // Only the peer whose local player id is 1 expires combos; the reset reaches the others
        // through UpdatePlayerCombo.
        if (gameController.Player.PlayerId > 1)
            return;

        foreach (GLPlayer player in gameController.Players.Values)
        {
            // The combo window shrinks by one second per combo step down to 1 s: a combo of 3
            // expires after 7 s, and 9 or more after 1 s.
            if (player.Combo != 0 && Time.time > player.LastComboTime + Mathf.Max(HitManager.DEFAULT_COMBO_SECONDS - HitManager.DEFAULT_COMBO_STEP_SECONDS * player.Combo, 1))
            {
                player.Combo = 0;
                gameController.UpdatePlayerCombo(player.PlayerId, player.Combo);
            }
        }
    }

    #endregion combos

    private void OnGUI()
    {
        

    }

    public static HitManager Instance { get { return instance; } }
    
}
