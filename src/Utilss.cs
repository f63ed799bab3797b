/*
 * Holds static fields for a scene number, a level and a replay flag, readable from anywhere.
 */
using UnityEngine;

public class Utilss  {
    public static int sceneNo = -1;

    public static int level = 1;

    public static bool isPlayAgain = false;
}
