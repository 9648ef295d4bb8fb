/*
 * Drives a computer-controlled ragdoll by queuing ComputerPlayerAction steps and consuming one
 * step per FixedUpdate. Each step, doAction measures the distance between the two bodies. Beyond
 * 2.5 units it chases the opponent, or steers away from the walls when it is near them. Within 2.5
 * units it queues a burst of kicks followed by idle steps. New movement steps are added only when
 * the queue is empty, so a plan runs to its end before the situation is judged again, while
 * IncommingHit and OutgoingHit replace the plan with a pause. OpponentGameObject and
 * PlayerGameObject must be set before Start, and Player and Opponent before the first FixedUpdate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ComputerScript : MonoBehaviour
{
    public Vector2 speed = new Vector2(50, 50);
    private Vector2 movement = new Vector2(0, 0);
    private Vector2 control = new Vector2(0, 0);

    // level size
    private float levelWidth;
    private float levelHeight;

    private Vector2 lastSentMovement = new Vector2(0f, 0f);

    private GameObject opponentGameObject;
    private GameObject playerGameObject;

    private Queue<TimeQueuePositionItem> movementPoints = new Queue<TimeQueuePositionItem>();

    public GameObject body;
    public GameObject head;
    public GameObject controllablePart;
    public GameObject leg;
    private GameObject opponentControllablePart = null;
    private GameObject opponentHead;
    private GameObject opponentBody;
    private GLPlayer player;
    private GLPlayer opponent;
    private Rigidbody2D opponentBodyRigidBody;
    private Rigidbody2D controllablePartRigidBody;
    private Rigidbody2D bodyRigidBody;
    private int kickingLevel = 3;
    private GLSpecialSkill specialSkill;
    /// <summary>
    /// Pending plan. doAction removes exactly one step per physics step, so ten queued steps last
    /// ten FixedUpdates.
    /// </summary>
    private Queue<ComputerPlayerAction> actions = new Queue<ComputerPlayerAction>();
    /// <summary>
    /// The Player setter overwrites this and kickingSpeed for difficulty levels 1 to 4; these
    /// initial values apply only to other levels.
    /// </summary>
    private float generalSpeedMultiplier = 8;    // how fast do the computer player move
    private float kickingSpeed = 800;   // amount of torque to use when kickin
    private float kickingSpeedMultiplierInterval = 0.5f;    // how often can the computer player change it's kicking speed

    // Use this for initialization
    void Start()
    {
        // Needs a scene object named "Boundaries". doAction treats levelSize as the distance from
        // the origin to each wall and compares the absolute x and y positions against it.
        GameObject boundaries = GameObject.Find("Boundaries");
        BoundaryScript bScript = boundaries.GetComponent<BoundaryScript>();
        levelWidth = bScript.levelSize.x;
        levelHeight = bScript.levelSize.y;

        // The opponent's parts come from its PlayerScript, so OpponentGameObject must already be
        // assigned here.
        PlayerScript pScript = opponentGameObject.GetComponent<PlayerScript>();
        opponentControllablePart = pScript.controllablePart;
        opponentHead = pScript.head;
        opponentBody = pScript.body;

        opponentBodyRigidBody = opponentBody.GetComponent<Rigidbody2D>();
        bodyRigidBody = body.GetComponent<Rigidbody2D>();
        controllablePartRigidBody = controllablePart.GetComponent<Rigidbody2D>();

        // The activator may be null; doAction checks for that before queuing a SPECIAL step.
        SpecialSkillScript skillScript = playerGameObject.GetComponent<SpecialSkillScript>();
        specialSkill = skillScript.SpecialSkillActivator;
    }

    void FixedUpdate()
    {
        doAction();


        timeDiff = 0f;
    }



    private float timeDiff = 0f;

    public GameObject OpponentGameObject
    {
        get
        {
            return opponentGameObject;
        }
        set
        {
            opponentGameObject = value;
        }
    }

    private float lastActionTime;

    private Vector2 normal;

    private float angularVelocity;

    public void doAction()
    {
        // While debugging or without control the queue is left untouched, so the plan resumes
        // where it stopped once control returns.
        if (GameController.DEBUGGING)
        {
            return;
        }
        if (!player.ControlEnabled)
        {
            return;
        }
        lastActionTime = Time.time;
        Vector2 opponentBodyPosition = new Vector2(opponentBodyRigidBody.position.x, opponentBodyRigidBody.position.y);
        // An invisible opponent is treated as standing at the origin, so the computer heads for
        // the centre of the field.
        if (opponent.Invisible)
        {
            opponentBodyPosition = new Vector2();
        }
        if (Vector2.Distance(opponentBodyPosition, bodyRigidBody.position) > 2.5) //too far
        {
            float myX = controllablePartRigidBody.position.x;
            float myY = controllablePartRigidBody.position.y;
            float maximalWallDistance = 1.5f;
            // Example with levelWidth 10 and levelHeight 6: chasing continues only while |x| < 8.5
            // and |y| < 4.5; outside that band the wall-avoidance branch runs.
            if (Mathf.Abs(myY) < System.Math.Abs(levelHeight - maximalWallDistance) && Mathf.Abs(myX) < Mathf.Abs(levelWidth - maximalWallDistance))
                // far from field margins => chase
            {
                if (actions.Count == 0)
                {
                    // Only one chase step is queued at a time, so while nothing else is pending
                    // the direction is recomputed every physics step.
                    Vector3 chasingTargetPosition = opponentBodyPosition - bodyRigidBody.position;
                    actions.
                        Enqueue(new ComputerPlayerAction(ComputerPlayerAction.ActionType.CHASING,
                            new Vector2(chasingTargetPosition.x, chasingTargetPosition.y), 0));
                }

                // A SPECIAL step is appended on every far-away physics step while the skill is
                // enabled, even when steps are already queued, so it fires after them.
                if (!GameController.Instance.SpecialsDisabled && specialSkill!=null && specialSkill.Enabled)
                {
                    actions.
                        Enqueue(new ComputerPlayerAction(ComputerPlayerAction.ActionType.SPECIAL, new Vector2(), 0));
                }
            }
            else //near field margins => don't get too close => apply safety action
            {
                if (actions.Count == 0)
                {
                    // The checks run in the order bottom, top, left, right, so in a corner only
                    // the vertical correction applies. If none match, the vector stays zero and
                    // the NaN guard below applies no force.
                    Vector2 safeActionCorrectionVector = new Vector2();
                    if (myY < -levelHeight + maximalWallDistance)
                    {
                        safeActionCorrectionVector = new Vector2(0, 2);
                    }
                    else if (myY > levelHeight - maximalWallDistance)
                    {
                        safeActionCorrectionVector = new Vector2(0, -2);
                    }
                    else if (myX < -levelWidth + maximalWallDistance)
                    {
                        safeActionCorrectionVector = new Vector2(2, 0);
                    }
                    else if (myX > levelWidth - maximalWallDistance)
                    {
                        safeActionCorrectionVector = new Vector2(-2, 0);
                    }

                    for (int i = 0; i < 10; i++)
                    {
                        actions.Enqueue(new ComputerPlayerAction(ComputerPlayerAction.ActionType.CHASING,
                            safeActionCorrectionVector, 0));
                    }
 
                }
                
            }

        }
        else //close enough => attack
        {
            Vector2 transferredNormal = new Vector2();
            Vector2 bodyToHeadVector =
                head.GetComponent<Rigidbody2D>().position -
                body.GetComponent<Rigidbody2D>().position;
            Vector2 normal1 = new Vector2(bodyToHeadVector.y, -bodyToHeadVector.x);
            Vector2 normal2 = new Vector2(-bodyToHeadVector.y, bodyToHeadVector.x);

            Vector2 bodyToOpponentHeadVector =
                opponentHead.GetComponent<Rigidbody2D>().position -
                body.GetComponent<Rigidbody2D>().position;
            // opponentSide equals oppNormal dotted with (leg − body), so its sign tells which side
            // of the line from the body to the opponent's head the leg is on. Example: body (0,0),
            // opponent head (1,0), leg (0,1) gives oppNormal (0,−1) and opponentSide −1, so the
            // body spins at −kickingSpeed and is pushed along normal1.
            Vector2 oppNormal = new Vector2(bodyToOpponentHeadVector.y, -bodyToOpponentHeadVector.x);
            float opponentLineOffset = -oppNormal.x*body.GetComponent<Rigidbody2D>().position.x -
                                       oppNormal.y*body.GetComponent<Rigidbody2D>().position.y;
            float legProjection = oppNormal.x*leg.GetComponent<Rigidbody2D>().position.x +
                                  oppNormal.y*leg.GetComponent<Rigidbody2D>().position.y;
            float opponentSide = legProjection + opponentLineOffset;
            if (opponentSide < 0)
            {
                angularVelocity = -kickingSpeed;
                transferredNormal = normal1;
            }
            else
            {
                angularVelocity = kickingSpeed;
                transferredNormal = normal2;
            }

            // A kick plan is ten KICKING steps and then ten WAITING steps, so the side is chosen
            // again only after twenty physics steps.
            if (actions.Count == 0)
            {
                for (int i = 0; i < 10; i++)
                {
                    actions.Enqueue(new ComputerPlayerAction(ComputerPlayerAction.ActionType.KICKING, transferredNormal,
                        angularVelocity));
                }
                for (int j = 0; j < 10; j++)
                {
                    actions.Enqueue(new ComputerPlayerAction(ComputerPlayerAction.ActionType.WAITING, new Vector2(), 0));
                }
                normal = new Vector2();
            }
        }

        //perform action

        ComputerPlayerAction action = actions.Dequeue();
        if (action == null)
        {
            return;
        }
        // Every branch above refills an empty queue, so a step is always available. A WAITING step
        // uses up a physics step and does nothing.
        if (action.Type == ComputerPlayerAction.ActionType.WAITING)
        {
            return;
        }
        if (action.Type == ComputerPlayerAction.ActionType.SPECIAL)
        {
            specialSkill.Fire();
            return;
        }
        float directionX = action.Direction.x;
        float directionY = action.Direction.y;

        if (action.Type == ComputerPlayerAction.ActionType.CHASING)
        {
            normal = new Vector2(0, 0);
        }

        float xMultiplier = 1;
        float yMultiplier = 1;
        if (action.Type == ComputerPlayerAction.ActionType.KICKING)
        {
            xMultiplier = 0.8f;
            yMultiplier = 0.8f;
        }

        // Normalising by hand means only the direction's angle matters. Example at
        // generalSpeedMultiplier 8 and SpeedScale 1: chasing applies 8 × 15 = 120 and kicking 0.8
        // × 8 × 15 = 96. A zero direction gives 0/0, so both components are NaN and no force is
        // added.
        float vectorLength = Mathf.Sqrt(directionX*directionX + directionY*directionY);
        float normalizedX = directionX/vectorLength;
        float normalizedY = directionY/vectorLength;
        float attackVelocity = generalSpeedMultiplier;
        Vector2 chaseVelocity = new Vector2(normalizedX * xMultiplier * attackVelocity, normalizedY * yMultiplier * attackVelocity);
        chaseVelocity *= player.SpeedScale; // use speed scale
        if (chaseVelocity.x != 0 || chaseVelocity.y != 0)
        {
            if (!float.IsNaN(chaseVelocity.x) && !float.IsNaN(chaseVelocity.y))
            {
                controllablePart.GetComponent<Rigidbody2D>().AddForce(chaseVelocity * 15f); 
            }
        }
        // Chase steps carry 0 and so leave the current spin alone.
        if (action.Angular != 0)
        {
            body.GetComponent<Rigidbody2D>().angularVelocity = action.Angular;
        }
    }

    /// <summary>
    /// Drops the current plan and queues fifty WAITING steps, which pauses the computer for fifty
    /// physics steps. SPECIAL steps queued while it is far away still join the end of the queue.
    /// </summary>
    public void IncommingHit()
    {
        actions.Clear();
        for (int i = 0; i < 50; i++)
        {
            actions.Enqueue(new ComputerPlayerAction(ComputerPlayerAction.ActionType.WAITING, new Vector2(), 0));
        }
    }

    /// <summary>
    /// The same fifty-step pause as IncommingHit.
    /// </summary>
    public void OutgoingHit()
    {
        actions.Clear();
        for (int i = 0; i < 50; i++)
        {
            actions.Enqueue(new ComputerPlayerAction(ComputerPlayerAction.ActionType.WAITING, new Vector2(), 0));
        }
    }

    public GLPlayer Player
    {
        get { return player; }
        set
        {
            // Each level from 1 to 4 raises the speed multiplier by 2 and kickingSpeed by 200. Any
            // other level keeps the initial values, 8 and 800.
            player = value;
            if(player.DifficultyLvl==1)
            {
                generalSpeedMultiplier = 4;
                kickingSpeed = 400;
                kickingSpeedMultiplierInterval = 0.3f;
            }

            if (player.DifficultyLvl == 2)
            {
                generalSpeedMultiplier = 6;
                kickingSpeed = 600;
                kickingSpeedMultiplierInterval = 0.4f;
            }

            if (player.DifficultyLvl == 3)
            {
                generalSpeedMultiplier = 9;
                kickingSpeed = 900;
                kickingSpeedMultiplierInterval = 0.5f;
            }

            if (player.DifficultyLvl == 4)
            {
                generalSpeedMultiplier = 12;
                kickingSpeed = 1200;
                kickingSpeedMultiplierInterval = 0.6f;
            }

        }
    }

    public GLPlayer Opponent
    {
        get { return opponent; }
        set { opponent = value; }
    }

    public GameObject PlayerGameObject
    {
        get { return playerGameObject; }
        set { playerGameObject = value; }
    }
}
