using UnityEngine;

/// <summary>
/// Sits on the camera. Shake is static so any script can call it: the camera jitters around its
/// resting place for the given seconds by up to the given amount, then goes back.
/// </summary>
public class camShake : MonoBehaviour
{
    private static camShake instance;
    private Vector3 restPos;
    private float shakeTime;
    private float shakeAmount;

    void Awake()
    {
        instance = this;
        restPos = transform.localPosition;
    }

    public static void Shake(float duration, float amount)
    {
        instance.shakeTime = duration;
        instance.shakeAmount = amount;
    }

    void Update()
    {
        if (shakeTime > 0)
        {
            shakeTime -= Time.deltaTime;
            transform.localPosition = shakeTime > 0 ? restPos + Random.insideUnitSphere * shakeAmount : restPos;
        }
    }
}
