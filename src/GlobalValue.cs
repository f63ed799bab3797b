/*
 * Static values shared by all scenes: score and star totals, the level number, sound settings and
 * PlayerPrefs key names.
 */
using UnityEngine;

public class GlobalValue : MonoBehaviour
{
	public static int totalStarGot;
	public static int totalScoreGot;
	public static int levelno;

	public static bool isSound = true;
	public static bool isMusic = true;
	public static bool isVibrate = true;
    public static string levelReached = "levelReached";
	public static string totalScore = "totalScore";
	public static string perfectLevel = "perfectLevel";
}
