/*
 * Vibrates the device with a pattern of 100 and millis, but only when the player's vibrate
 * preference is on and the device reports a vibrator.
 */
using UnityEngine;

public class MultiplatformVibrationManager {

  	// Use this for initialization
    public MultiplatformVibrationManager () 
    {
     
    }

    public static void Vibrate(int millis){

        bool vibrate = PreferencesManager.PlayerDefinition.vibrate;

        if (!vibrate)
        {
            return;
        }

        long[] pattern = {100, millis};
        if (VibrationManager.HasVibrator())
	    {
		    VibrationManager.Vibrate(pattern, 0, 0);
    	}
    }

}
