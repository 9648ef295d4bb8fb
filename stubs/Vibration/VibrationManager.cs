// Stand-in for the native VibrationManager plugin, written from the game's calls: the device has
// a vibrator, and each pattern asked for is noticed.
using System.Linq;
using UnityEngine;

public class VibrationManager
{
    public static bool HasVibrator() { return true; }

    public static void Vibrate(long[] pattern, int repeat, int times)
    {
        Engine.Notice("vibrate " + string.Join(",", pattern.Select(p => p.ToString()).ToArray()));
    }
}
