/*
 * Spawns the scene object for a single-player power-up. Each PowerUpType handled below maps to its
 * own prefab under Resources/PowerUps, placed at the given x and y at depth 9, the same depth at
 * which GameControllerSingleplayer spawns the fighters.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class PowerUpsGeneratorSingleplayer : PowerUpsGenerator 
{
    public PowerUpsGeneratorSingleplayer() : base()
    {
    }

    /// <summary>
    /// Each case loads and instantiates one prefab with no rotation. A type with no case here
    /// spawns nothing, and the created object is not handed back to the caller.
    /// </summary>
    protected override void CreatePowerUpObjects(PowerUpType type, float x, float y)
    {
        GameObject powerUp = null;

        switch (type)
        {
            // Prefab names follow the type: a self version uses the plain name and an Others
            // version adds the Others suffix. Recovery, charge and big have only self versions
            // here, while SwitchControlMe maps to PowerUpSwitch.
            case PowerUpType.RecoveryMe:
                powerUp = (GameObject)Instantiate(Resources.Load("PowerUps/PowerUpRecovery", typeof(GameObject)),
                    new Vector3(x, y, 9), default(Quaternion));
                break;
            case PowerUpType.ChargeMe:
                powerUp = (GameObject)Instantiate(Resources.Load("PowerUps/PowerUpCharge", typeof(GameObject)),
                    new Vector3(x, y, 9), default(Quaternion));
                break;
            case PowerUpType.SwitchControlOthers:
                powerUp = (GameObject)Instantiate(Resources.Load("PowerUps/PowerUpSwitchOthers", typeof(GameObject)),
                    new Vector3(x, y, 9), default(Quaternion));
                break;
            case PowerUpType.SwitchControlMe:
                powerUp = (GameObject)Instantiate(Resources.Load("PowerUps/PowerUpSwitch", typeof(GameObject)),
                    new Vector3(x, y, 9), default(Quaternion));
                break;
            case PowerUpType.GravityMe:
                powerUp = (GameObject)Instantiate(Resources.Load("PowerUps/PowerUpGravity", typeof(GameObject)),
                    new Vector3(x, y, 9), default(Quaternion));
                break;
            case PowerUpType.GravityOthers:
                powerUp = (GameObject)Instantiate(Resources.Load("PowerUps/PowerUpGravityOthers", typeof(GameObject)),
                    new Vector3(x, y, 9), default(Quaternion));
                break;
            case PowerUpType.BigMe:
                powerUp = (GameObject)Instantiate(Resources.Load("PowerUps/PowerUpBig", typeof(GameObject)),
                    new Vector3(x, y, 9), default(Quaternion));
                break;
            case PowerUpType.SmallMe:
                powerUp = (GameObject)Instantiate(Resources.Load("PowerUps/PowerUpSmall", typeof(GameObject)),
                    new Vector3(x, y, 9), default(Quaternion));
                break;
            case PowerUpType.SmallOthers:
                powerUp = (GameObject)Instantiate(Resources.Load("PowerUps/PowerUpSmallOthers", typeof(GameObject)),
                    new Vector3(x, y, 9), default(Quaternion));
                break;
            case PowerUpType.FlexibleMe:
                powerUp = (GameObject)Instantiate(Resources.Load("PowerUps/PowerUpFlexible", typeof(GameObject)),
                    new Vector3(x, y, 9), default(Quaternion));
                break;
            case PowerUpType.FlexibleOthers:
                powerUp = (GameObject)Instantiate(Resources.Load("PowerUps/PowerUpFlexibleOthers", typeof(GameObject)),
                    new Vector3(x, y, 9), default(Quaternion));
                break;
        }
    }
}
