/*
 * Sets up and drives a Photon-instantiated ragdoll for one player id. Awake resolves the id,
 * registers the object with GameController, gathers every child collider, rigidbody, hinge, spring
 * joint and sprite renderer, and applies the GLPlayer's colors and items. Start then tunes
 * physics, picks key rigidbodies by list position and assigns the sorting orders that LifeChanged
 * later uses to recognise blood sprites. Kicks are queued and applied one per FixedUpdate as
 * torque on the body. Power-up setters change scale, joint distances, mass or joint limits and
 * reset a timer, and Update reverts each effect after 10 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RagdollScript : Photon.MonoBehaviour
{

    public float life;

    // Body parts lists
    private ArrayList partsColliders = new ArrayList( );
    private ArrayList partsRigidbodies = new ArrayList( );
    private ArrayList partsHingeJoints = new ArrayList( );
    private ArrayList partsDistanceJoints = new ArrayList( );
    /// <summary>
    /// Rest distances of the spring joints, filled in Start in the same order as
    /// partsDistanceJoints, so index i in both lists refers to one joint. SetBig and SetSmall scale
    /// these stored values, and the Unset methods copy them back.
    /// </summary>
    private ArrayList distancesDistanceJoints = new ArrayList( );

    // Renderers
    private ArrayList partsRenderers = new ArrayList( );
    private ArrayList partsBloodRenderers = new ArrayList( );
    /// <summary>
    /// Full pixel heights of the Blood sprites, recorded in Start before the sprites are emptied,
    /// in partsRenderers order. LifeChanged reads them with a counter that advances only on Blood
    /// renderers, so both must walk the renderers in the same order.
    /// </summary>
    private ArrayList partsBloodRendererHeights = new ArrayList( );

    private int playerId;

    // Physics fix
    private float angularDrag = 1;
    /// <summary>
    /// Default linear drag, applied in Start and restored by NormalSpeed after SlowSpeed raises it
    /// to 2.1.
    /// </summary>
    private float drag = 0.7f;
    /// <summary>
    /// Default mass of each part, applied in Start and restored by UnsetHeavy after SetHeavy sets
    /// 4.
    /// </summary>
    private float mass = 1.4f;

    // Player
    private GLPlayer player;

    /// <summary>
    /// Chosen in Start as the second rigidbody found under this object. It takes the kick torque
    /// and supplies the position copied to the GLPlayer.
    /// </summary>
    private Rigidbody2D bodyRigidBody;
    private Rigidbody2D leftLowerLegRigidBody;
    private Rigidbody2D rightLowerLegRigidBody;

    // Actions queue
    private Queue<PlayerAction> actions = new Queue<PlayerAction>( );

    // Emiting sound script
    private SoundsScript soundScript;

    // Untouchable aura 
    private GameObject untouchableAura;

    // Body parts size
    private float resizeCoef = 1.5f;
    /// <summary>
    /// These multiply resizeCoef; with both at 1, SetBig scales the ragdoll to 0.75 and SetSmall to
    /// about 0.333.
    /// </summary>
    private int bigLvl = 1;
    private int smallLvl = 1;

    /// <summary>
    /// Seconds since SetBig, grown every frame by Update whether or not the effect is on. The
    /// small, heavy and flexible pairs below follow the same pattern.
    /// </summary>
    private float bigDelta;
    private bool big;

    private float smallDelta;
    private bool small;

    private float heavyDelta;
    private bool heavy;

    private float flexibleDelta;
    private bool flexible;
    
    public enum PlayerAction
    {
        KICK_RIGHT = 0,
        KICK_LEFT = 1
    }

    private void Awake( )
    {
        // When the Photon view has an id, the player id is read from the first instantiation
        // datum. With view id 0, GameController supplies the id it is currently instantiating.
        if ( photonView.viewID != 0 )
        {
            playerId = (int) photonView.instantiationData[0];
        }
        else
        {
            playerId = GameController.Instance.OngoingInstantiationPlayerId;
        }

        GameController.Instance.PlayersGameObjects.Add( playerId, this.gameObject );
        // The root is tagged with the id as text, for example "2", and IsPlayerOfClient parses it
        // back. Unity requires such a tag to exist in the project's tag list.
        this.gameObject.tag = playerId + "";

        Debug.Log( "instantiated " + playerId );

        // Fill up the lists with body parts         
        partsColliders = new ArrayList( this.gameObject.GetComponentsInChildren<Collider2D>( ) );

        partsRigidbodies = new ArrayList( this.gameObject.GetComponentsInChildren<Rigidbody2D>( ) );
        partsHingeJoints = new ArrayList( this.gameObject.GetComponentsInChildren<HingeJoint2D>( ) );
        partsDistanceJoints = new ArrayList( this.gameObject.GetComponentsInChildren<SpringJoint2D>( ) );

        partsRenderers = new ArrayList( this.gameObject.GetComponentsInChildren<SpriteRenderer>( ) );

        // The GLPlayer must already be registered under this id, because its colors and item ids
        // are read right below.
        GameController.Instance.Players.TryGetValue( playerId, out player );

        // Set the colors
        SetFillColor( player.ColorFill );
        SetOutlineColor( player.ColorOutline );

        // Set items
        SetHats( player.hatId );
        SetGloves( player.glovesId );
        SetShorts( player.shortsId );
    }

    private void Start( )
    {
        // Get playlist 
        soundScript = GameObject.Find( "SoundsGameplay" ).GetComponent<SoundsScript>( );

        int aux = 0;

        // Make colliders of the body not to collide with each other
        foreach ( Collider2D collider2D in partsColliders )
        {
            foreach ( Collider2D collider2D2 in partsColliders )
            {
                if ( !collider2D.Equals( collider2D2 ) )
                {
                    Physics2D.IgnoreCollision( collider2D, collider2D2, true );
                }
            }
            aux++;
        }

        // 2nd+ players rigitbodies are kinematic
        if ( GameController.Instance.Player.PlayerId > 1 )
        {
            foreach ( Rigidbody2D rigidbody in partsRigidbodies )
            {
                rigidbody.isKinematic = true;
            }
        }

        // Adjust dragging for slowing movement, angular drag and mass of body parts
        aux = 0;
        foreach ( Rigidbody2D rigidbody in partsRigidbodies )
        {
            rigidbody.angularDrag = angularDrag;
            rigidbody.drag = drag;
            rigidbody.mass = mass;

            // Indices follow GetComponentsInChildren order, which is the hierarchy order.
            // Reordering the prefab's children changes which rigidbodies become the body and the
            // lower legs.
            if ( aux == 1 )
            {
                bodyRigidBody = rigidbody;
            }

            if ( aux == 8 )
            {
                leftLowerLegRigidBody = rigidbody;
            }

            if ( aux == 9 )
            {
                rightLowerLegRigidBody = rigidbody;
            }

            aux++;
        }

        // Make body parts castshadows
        foreach ( SpriteRenderer spriteRenderer in partsRenderers )
        {
            spriteRenderer.castShadows = true;
        }

        // Outline and Fill renderers share one counter: for the order Outline, Fill, Outline they
        // get 2, 23 and 4. Any other renderer, Blood included, has 100 added to its own order.
        aux = 1;
        // Give new material to each sprite and set proper sorting depth
        foreach ( SpriteRenderer spriteRenderer in partsRenderers )
        {
            Material material = new Material( Shader.Find( "Sprites/Diffuse" ) );
            spriteRenderer.material = material;

            if ( spriteRenderer.tag.Equals( "Outline" ) )
            {
                spriteRenderer.sortingOrder = ++aux;
            }

            if ( spriteRenderer.tag.Equals( "Fill" ) )
            {
                spriteRenderer.sortingOrder = ++aux + 20;
            }

            if ( !spriteRenderer.tag.Equals( "Fill" ) && !spriteRenderer.tag.Equals( "Outline" ) )
            {
                spriteRenderer.sortingOrder += 100;
            }
        }

        // Load blood sprites and store sizes
        aux = 40;
        foreach ( SpriteRenderer spriteRenderer in partsRenderers )
        {
            if ( spriteRenderer.tag.Equals( "Blood" ) )
            {
                // Create new sprite and replace, so editing wouldn't override anything
                Sprite sprite = new Sprite( );
                Rect rect = spriteRenderer.sprite.rect;

                // The full height is kept before the rect is zeroed, so each Blood sprite starts
                // empty. LifeChanged then regrows it as a fraction of this stored value.
                partsBloodRendererHeights.Add( rect.height );

                rect.height *= 0;

                sprite = Sprite.Create( spriteRenderer.sprite.texture, rect, new Vector2( 0.5f, 1.5f ), 100 );

                SpriteRenderer spriteRendererBlood = spriteRenderer.gameObject.GetComponent<SpriteRenderer>( );
                spriteRendererBlood.sprite = sprite;
                spriteRendererBlood.sortingOrder = ++aux;
            }
        }
        
        // Setup this and body parts tags
        SetupBodyPartsTags( playerId );

        this.gameObject.tag = playerId + "";

        // Get aura
        ParticleSystem[] particleSystems = this.gameObject.GetComponentsInChildren<ParticleSystem>( );
        // If several particle systems carry the Aura tag, the last one found wins. At least one
        // must exist, because it is deactivated right after.
        foreach ( ParticleSystem particleSystem in particleSystems )
        {
            if ( particleSystem.tag.Equals( "Aura" ) )
            {
                untouchableAura = particleSystem.gameObject;
            }
        }

        untouchableAura.SetActive( false );

        // Get distances for distance joints
        foreach ( SpringJoint2D distanceJoint in partsDistanceJoints )
        {
            distancesDistanceJoints.Add( distanceJoint.distance );
        }
    }

    /// <summary>
    /// Disables every hinge and spring joint so the parts no longer hold together. Nothing here
    /// re-enables the hinges, while UnsetFlexible turns the springs back on.
    /// </summary>
    public void RagdollBreakUp( )
    {
        foreach ( HingeJoint2D hingeJoint in partsHingeJoints )
        {
            hingeJoint.enabled = false;
        }

        foreach ( SpringJoint2D distanceJoint in partsDistanceJoints )
        {
            distanceJoint.enabled = false;
        }
    }

    private void Update( )
    {
        // Only x and y come from the body rigidbody; z keeps the root transform's depth.
        if ( player != null )
        {
            player.Position = new Vector3( this.bodyRigidBody.position.x, this.bodyRigidBody.position.y, this.gameObject.transform.position.z );
        }

        // Example: after SetBig at 0 s, the effect is undone on the first frame past 10 s. A
        // second SetBig at 6 s resets the timer and pushes the undo to 16 s.
        bigDelta += Time.deltaTime;
        if ( big && bigDelta > 10 )
            UnsetBig( );

        smallDelta += Time.deltaTime;
        if ( small && smallDelta > 10 )
            UnsetSmall( );

        heavyDelta += Time.deltaTime;
        if ( heavy && heavyDelta > 10 )
            UnsetHeavy( );

        flexibleDelta += Time.deltaTime;
        if ( flexible && flexibleDelta > 10 )
            UnsetFlexible( );

    }

    /// <summary>
    /// Setting this only changes the stored id; SetupBodyPartsTags also retags the parts.
    /// </summary>
    public int PlayerId
    {
        get
        {
            return playerId;
        }

        set
        {
            playerId = value;
        }
    }

    // Setup body parts tags
    public void SetupBodyPartsTags( int playerId )
    {
        // Each rigidbody and collider is tagged with the id, for example "3". This is how
        // PowerUpScript turns a touching part into a player id.
        this.playerId = playerId;

        foreach ( Rigidbody2D rigidbody in partsRigidbodies )
        {
            rigidbody.tag = playerId + "";
        }

        foreach ( Collider2D collider in partsColliders )
        {
            collider.tag = playerId + "";
        }
    }

    // Slow speed
    public void SlowSpeed( )
    {
        // Drag 2.1 is three times the default 0.7, so parts lose speed faster until NormalSpeed is
        // called.
        foreach ( Rigidbody2D rigidbody in partsRigidbodies )
        {
            rigidbody.drag = 2.1f;
        }
    }

    // Normal speed
    public void NormalSpeed( )
    {
        foreach ( Rigidbody2D rigidbody in partsRigidbodies )
        {
            rigidbody.drag = drag;
        }
    }

    // Apply queued kicks
    private void FixedUpdate( )
    {
        // At most one queued action is applied per physics step, so three kicks queued in one
        // frame are spread over three FixedUpdates. Left is a -100 torque impulse and right is
        // +100.
        if ( actions.Count > 0 )
        {
            PlayerAction action = actions.Dequeue( );
            if ( action == PlayerAction.KICK_LEFT )
            {
                this.bodyRigidBody.AddTorque( -100, ForceMode2D.Impulse );
            }

            if ( action == PlayerAction.KICK_RIGHT )
            {
                this.bodyRigidBody.AddTorque( 100, ForceMode2D.Impulse );
            }
        }
    }

    // Make kicking movement clockwise
    public void MakeKickClockwise( )
    {
        // The loop runs once, so a single KICK_RIGHT is queued.
        for ( int i = 0; i < 1; i++ )
        {
            actions.Enqueue( PlayerAction.KICK_RIGHT );
        }
    }

    // Make kicking movement counter-clockwise
    public void MakeKickCounterClockwise( )
    {
        for ( int i = 0; i < 1; i++ )
        {
            actions.Enqueue( PlayerAction.KICK_LEFT );
        }
    }

    // Set player
    public void SetPlayer( GLPlayer player )
    {
        // Colors are reapplied for the new player, but the hat, gloves and shorts stay as set in
        // Awake.
        this.player = player;

        // Set the colors
        SetFillColor( player.ColorFill );
        SetOutlineColor( player.ColorOutline );
    }

    // Power-ups set/unset stuff

    // Set invisible
    public void SetInvisible( )
    {
        foreach ( SpriteRenderer renderer in partsRenderers )
        {
            Color color = renderer.color;
            // The ragdoll whose tag matches the local player id gets alpha 0.5 and any other gets
            // 0. Every renderer, blood included, is changed.
            color.a = IsPlayerOfClient( ) ? 0.5f : 0f;

            renderer.color = color;
        }

        soundScript.PlayInvisibleInSound( );
    }

    // Unset invisible
    public void UnsetInvisible( )
    {
        foreach ( SpriteRenderer renderer in partsRenderers )
        {
            Color color = renderer.color;
            // Alpha returns to 1 on all renderers, whatever it was before SetInvisible.
            color.a = 1;

            renderer.color = color;
        }

        soundScript.PlayInvisibleOutSound( );
    }

    // Set become untouchable
    public void SetUntouchable( )
    {
        untouchableAura.SetActive( true );

        soundScript.PlayArmorSound( );
    }

    // Unset become untouchable
    public void UnsetUntouchable( )
    {
        untouchableAura.SetActive( false );
    }

    // Power ball physics cheat
    public void PowerBallBlown( GameObject powerBall )
    {
        foreach ( Collider2D collider in partsColliders )
        {
            // After this, the ball's collider no longer collides with any part of this ragdoll.
            Physics2D.IgnoreCollision( collider, powerBall.GetComponent<Collider2D>( ), true );
        }
        soundScript.PlayPowerBallSound( );
    }

    // Set fill
    public void SetFillColor( Color color )
    {
        foreach ( SpriteRenderer renderer in partsRenderers )
        {
            if ( renderer.tag == "Fill" )
            {
                renderer.color = color;
            }
        }
    }

    // Set outline
    public void SetOutlineColor( Color color )
    {
        foreach ( SpriteRenderer renderer in partsRenderers )
        {
            if ( renderer.tag == "Outline" )
            {
                renderer.color = color;
            }
        }
    }

    // Check if player is of client
    private bool IsPlayerOfClient( )
    {
        // This parses the root tag, so it works only after Awake has tagged the object with a
        // numeric id.
        return GameController.Instance.Player.PlayerId == System.Convert.ToInt32(this.gameObject.tag);
    }

    public void SetHats( int id )
    {
        // Id 0 keeps the prefab's hat. Any other id loads the sprite named by that id, for example
        // "12", from the hats set.
        if( id == 0 )
        {
            return;
        }

        // GameObject.Find gets a path that starts with this object's name, so the lookup depends
        // on that name and on the child names Head and Hat.
        SpriteRenderer hat = GameObject.Find( name+"/Head/Hat" ).GetComponent<SpriteRenderer>();
        hat.sprite = SpriteHelper.LoadSpriteByName( "hats", ""+id );   
    }

    public void SetGloves( int id )
    {
        if( id == 0 )
        {
            return;
        }

        // Gloves use a side suffix: id 7 loads "7_r" for the right hand and "7_l" for the left.
        SpriteRenderer gloveRight = GameObject.Find( name+"/ArmLowerRight/Glove" ).GetComponent<SpriteRenderer>();
        gloveRight.sprite = SpriteHelper.LoadSpriteByName( "gloves", ""+id+"_r" );   

        SpriteRenderer gloveLeft = GameObject.Find( name+"/ArmLowerLeft/Glove" ).GetComponent<SpriteRenderer>();
        gloveLeft.sprite = SpriteHelper.LoadSpriteByName( "gloves", ""+id+"_l" );   
    }

    public void SetShorts( int id )
    {
        if( id == 0 )
        {
            return;
        }

        // Upper legs
        SpriteRenderer shortsORight = GameObject.Find( name+"/LegUpperRight/ShortsO" ).GetComponent<SpriteRenderer>();
        shortsORight.sprite = SpriteHelper.LoadSpriteByName( "shorts", ""+id+"_r" );   

        SpriteRenderer shortsFRight = GameObject.Find( name+"/LegUpperRight/ShortsF" ).GetComponent<SpriteRenderer>();
        shortsFRight.sprite = SpriteHelper.LoadSpriteByName( "shorts", ""+id+"_r" );   

        SpriteRenderer shortsOLeft = GameObject.Find( name+"/LegUpperLeft/ShortsO" ).GetComponent<SpriteRenderer>();
        shortsOLeft.sprite = SpriteHelper.LoadSpriteByName( "shorts", ""+id+"_l" );                   

        SpriteRenderer shortsFLeft = GameObject.Find( name+"/LegUpperLeft/ShortsF" ).GetComponent<SpriteRenderer>();
        shortsFLeft.sprite = SpriteHelper.LoadSpriteByName( "shorts", ""+id+"_l" );                   

        // Middle artwork
        SpriteRenderer shortsOMiddle = GameObject.Find( name+"/Body/ShortsO" ).GetComponent<SpriteRenderer>();
        // For ids 3041 and 3045 the middle outline piece reuses the left sprite, for example
        // "3041_l". The middle fill always uses the "_m" sprite.
        if( id == 3041 || id == 3045 )
        {
            shortsOMiddle.sprite = SpriteHelper.LoadSpriteByName( "shorts", ""+id+"_l" );           
        } else {
            shortsOMiddle.sprite = SpriteHelper.LoadSpriteByName( "shorts", ""+id+"_m" );
        }     
        
        SpriteRenderer shortsFMiddle = GameObject.Find( name+"/Body/ShortsF" ).GetComponent<SpriteRenderer>();
        shortsFMiddle.sprite = SpriteHelper.LoadSpriteByName( "shorts", ""+id+"_m" );           
    }

    // Life changed
    public void LifeChanged( float life )
    {
        // Each Blood renderer, recognised by the sortingOrder it got in Start, is given a band of
        // life values; its height shows how far life lies inside that band.
        int i = 0;

        float limitA = 0.0f;
        float limitB = 0.0f;
        float distance = 0.0f;
        // limitA and limitB live outside the loop, so a Blood renderer whose order matches no band
        // reuses the previous renderer's band.
        foreach ( SpriteRenderer renderer in partsRenderers )
        {
            if ( renderer.tag.Equals( "Blood" ) )
            {
                Sprite sprite = new Sprite( );
                Rect rect = renderer.sprite.rect;

                if ( renderer.sortingOrder == 54 || renderer.sortingOrder == 52 )
                {
                    limitA = 0.0f;
                    limitB = 0.03f;
                }

                if ( renderer.sortingOrder == 53 || renderer.sortingOrder == 51 )
                {
                    limitA = 0.03f;
                    limitB = 0.21f;
                }

                if ( renderer.sortingOrder == 50 || renderer.sortingOrder == 49 )
                {
                    limitA = 0.21f;
                    limitB = 0.46f;
                }

                if ( renderer.sortingOrder == 50 || renderer.sortingOrder == 49 )
                {
                    limitA = 0.21f;
                    limitB = 0.46f;
                }

                if ( renderer.sortingOrder == 48 || renderer.sortingOrder == 46 )
                {
                    limitA = 0.46f;
                    limitB = 0.49f;
                }

                if ( renderer.sortingOrder == 47 || renderer.sortingOrder == 45 )
                {
                    limitA = 0.49f;
                    limitB = 0.64f;
                }

                if ( renderer.sortingOrder == 44 || renderer.sortingOrder == 43 )
                {

                    limitA = 0.64f;
                    limitB = 0.85f;
                }

                // This band, 0.41 to 0.95, overlaps the bands for orders 49/50 and 43/44, so this
                // piece changes over a wider range of life.
                if ( renderer.sortingOrder == 42 )
                {
                    limitA = 0.41f;
                    limitB = 0.95f;
                }

                if ( renderer.sortingOrder == 41 )
                {
                    limitA = 0.89f;
                    limitB = 1.0f;
                }

                // Get distance and percentage
                distance = limitB - limitA;
                // Example: order 50 has the band 0.21 to 0.46. With life 0.3, percent is 0.09 /
                // 0.25 = 0.36 after clamping to 0..1, so the sprite shows 36% of its full height.
                // Life at or below 0.21 hides it, and 0.46 or more shows it whole.
                float percent = ( life - limitA ) / distance;

                // Clamp
                percent = Mathf.Max( percent, 0.0f );
                percent = Mathf.Min( percent, 1.0f );

                // Reduce blood's height
                rect.height = (float) partsBloodRendererHeights[i++] * percent;

                // Pivot position
                float adjustPercent = 0;
                // A normalized pivot of 0.5 / percent of the shrunk height always equals half the
                // full height in pixels. At 36% the pivot is about 1.39, so the cut sprite stays
                // anchored where the full one was. At 0 the pivot falls back to 0.
                if ( percent > 0 )
                {
                    adjustPercent = 0.5f / percent;
                }

                // Put it back
                sprite = Sprite.Create( renderer.sprite.texture, rect, new Vector2( 0.5f, adjustPercent ), 100 );

                SpriteRenderer spriteRendererBlood = renderer.gameObject.GetComponent<SpriteRenderer>( );
                spriteRendererBlood.sprite = sprite;
            }
        }
    }

    /// <summary>
    /// Joint distances come from the stored rest values, so repeated calls don't compound.
    /// Distances grow by 1.5 and the scale becomes 0.75 from the base 0.5. Clearing small stops its
    /// pending timeout from resetting the size.
    /// </summary>
    public void SetBig()
    {
        bigDelta = 0;
        big = true;
        small = false;

        int i = 0;

        // Distance joint
        foreach ( SpringJoint2D distanceJoint in partsDistanceJoints )
        {
            distanceJoint.distance = ((float)distancesDistanceJoints[ i ]) * this.resizeCoef * bigLvl;
            i++;
        }

        // Change player's scale
        this.gameObject.transform.localScale = new Vector3( 0.5f * this.resizeCoef * bigLvl, 0.5f * this.resizeCoef * bigLvl, 1.0f );
    }

    /// <summary>
    /// Restores the stored joint distances and the base scale 0.5, which both unset methods treat
    /// as normal size.
    /// </summary>
    public void UnsetBig( )
    {
        big = false;

        int i = 0;

        // Distance joint
        foreach ( SpringJoint2D distanceJoint in partsDistanceJoints )
        {
            distanceJoint.distance = (float) distancesDistanceJoints[i];
            i++;
        }

        // Change player's scale
        this.gameObject.transform.localScale = new Vector3( 0.5f, 0.5f, 1.0f );
    }

    /// <summary>
    /// Mirrors SetBig with division: distances shrink by 1.5 and the scale becomes 0.5 / 1.5, about
    /// 0.333.
    /// </summary>
    public void SetSmall()
    {
        smallDelta = 0;
        small = true;
        // As in SetBig, the two are mutually exclusive, so a pending big reset cannot undo this.
        big = false;

        int i = 0;

        // Distance joint
        foreach ( SpringJoint2D distanceJoint in partsDistanceJoints )
        {
            distanceJoint.distance = ((float)distancesDistanceJoints[ i ]) / this.resizeCoef / smallLvl;
            i++;
        }

        // Change player's scale
        this.gameObject.transform.localScale = new Vector3( 0.5f / this.resizeCoef / smallLvl, 0.5f / this.resizeCoef / smallLvl, 1f );
    }

    public void UnsetSmall( )
    {
        small = false;

        int i = 0;

        big = false;

        // Distance joint
        foreach ( SpringJoint2D distanceJoint in partsDistanceJoints )
        {
            distanceJoint.distance = (float) distancesDistanceJoints[i];
            i++;
        }

        // Change player's scale
        this.gameObject.transform.localScale = new Vector3( 0.5f, 0.5f, 1.0f );
    }

    /// <summary>
    /// Every part gets mass 4 instead of the default 1.4 until UnsetHeavy. SlowSpeed and
    /// NormalSpeed touch only drag, so the two effects combine.
    /// </summary>
    public void SetHeavy()
    {
        heavyDelta = 0;
        heavy = true;

        // Body parts
        foreach ( Rigidbody2D rigidbody in partsRigidbodies )
        {
            rigidbody.mass = 4;
        }
    }

    public void UnsetHeavy( )
    {
        heavy = false;

        // Body parts
        foreach ( Rigidbody2D rigidbody in partsRigidbodies )
        {
            rigidbody.mass = this.mass;
        }
    }

    /// <summary>
    /// Springs are switched off and hinge angle limits are dropped. UnsetFlexible turns both back
    /// on unconditionally, even after RagdollBreakUp.
    /// </summary>
    public void SetFlexible( )
    {
        flexibleDelta = 0;
        flexible = true;

        // Distance
        foreach ( SpringJoint2D distanceJoint in partsDistanceJoints )
        {
            distanceJoint.enabled = false;
        }

        // Hinge joints
        foreach ( HingeJoint2D hingeJoint in partsHingeJoints )
        {
            hingeJoint.useLimits = false;
        }
    }

    public void UnsetFlexible( )
    {
        flexible = false;

        // Distance
        foreach ( SpringJoint2D distanceJoint in partsDistanceJoints )
        {
            distanceJoint.enabled = true;
        }

        // Hinge joints
        foreach ( HingeJoint2D hingeJoint in partsHingeJoints )
        {
            hingeJoint.useLimits = true;
        }

    }
}
