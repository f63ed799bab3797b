using UnityEngine;

/// <summary>
/// The cannon. fireFloat is the fire-ball charge that GameManager empties after a boost; the
/// ordinary shots are not held here.
/// </summary>
public class Press_Space_to_Fire : MonoBehaviour
{
    public static float fireFloat;

    /// <summary>
    /// Fires the boost shot, with its own sound.
    /// </summary>
    public void boostBulletFire()
    {
        FindObjectOfType<SoundManager>().onBoostFire();
    }
}
