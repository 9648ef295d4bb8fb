/*
 * Spawns a random power-up at a random point of the field every 5 to 14 seconds. Update adds up
 * frame time and, once the total passes the current random delay, resets the timer, draws a new
 * delay and calls GeneratePowerUp. GeneratePowerUp chooses a type and a position and passes them
 * to CreatePowerUpObjects.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = System.Random;


public class PowerUpsGenerator : MonoBehaviour
{
	
    // level size
    private float levelWidth;
    private float levelHeight;
    
    //generation
    private float generationTime;
    private float generationDelta;
	
	// Use this for initialization

	void Start ()
    {
	    //init level size:
	    GameObject boundaries = GameObject.Find("Boundaries");
	    BoundaryScript bScript = boundaries.GetComponent<BoundaryScript>();
	    levelWidth = bScript.levelSize.x;
	    levelHeight = bScript.levelSize.y;
        
	    //init generation related stuff
	    generationTime = UnityEngine.Random.Range(5, 15);
	}
	
	// Update is called once per frame
	void Update ()
	{
	    if (generationDelta > generationTime)
	    {
	        generationDelta = 0;
            // With integer arguments, UnityEngine.Random.Range excludes the upper bound, so the
            // delay is a whole number of seconds from 5 to 14.
            generationTime = UnityEngine.Random.Range(5, 15);
            GeneratePowerUp();
	    }
        generationDelta += Time.deltaTime;
	}

    void GeneratePowerUp()
    {
        // The timer has already been reset when this returns, so with power-ups disabled a spawn
        // is skipped rather than delayed.
        if (GameController.Instance.PowerUpsDisabled)
        {
            return;
        }

        // the random power up type
        ArrayList types = new ArrayList()
                                        {
                                            PowerUpType.RecoveryMe, 
                                            PowerUpType.ChargeMe, 
                                            PowerUpType.GravityMe,
                                            PowerUpType.GravityOthers,
                                            PowerUpType.BigMe, 
                                            PowerUpType.SmallMe,
                                            PowerUpType.SmallOthers,

                                        };
        // Only seven of the enum's types are in the draw list, so the switch-control and flexible
        // types never spawn from here.
        System.Random r = new Random();
        PowerUpType type = (PowerUpType)types[r.Next(types.Count)];
        // the location
        float locX = (float)r.NextDouble()*levelWidth - levelWidth/2;
        // Each coordinate is drawn from [−size/2, size/2) and then scaled by 0.9; with levelWidth
        // 10, x falls in [−4.5, 4.5).
        float locY = (float)r.NextDouble()*levelHeight - levelHeight/2;

        //some shrinking to ensure they spawn inside the screen
        locX *= 0.9f;
        locY *= 0.9f;

        CreatePowerUpObjects(type, locX, locY);
    }

    /// <summary>
    /// Empty here; a derived class can override it to create the power-up at (x, y).
    /// </summary>
    protected virtual void CreatePowerUpObjects(PowerUpType type, float x, float y)
    {
        
    }

    public enum PowerUpType
    {
        RecoveryMe,
        ChargeMe,
        SwitchControlOthers,
		SwitchControlMe,
		GravityMe,
		GravityOthers,
		BigMe,
		SmallOthers,
		SmallMe,
		FlexibleOthers,
		FlexibleMe,
    }


}
