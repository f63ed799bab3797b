// Stands in for the phone's vibrator and its share sheet, which cannot be had here: each prints
// what the phone would do.
using UnityEngine;

public class Vibration
{
    public static void Vibrates(long milliseconds)
    {
        Debug.Log("vibrates for " + milliseconds + " ms");
    }
}

public class ShareIntent
{
    public static void ShareScore(string text)
    {
        Debug.Log("share sheet: " + text);
    }
}
