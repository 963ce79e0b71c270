/*
 * While Time.timeScale isn't 1, advances the "Circling" clip by real elapsed time, one cycle per
 * three seconds, and samples the pose.
 */
using UnityEngine;

/// <summary>
/// Проигрывание анимации при остановленном времени
/// </summary>
public class UpdateAnim : BaseObject
{
    float prevTime;

    void Start()
    {
        prevTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        if (Time.timeScale != 1)
        {
            animation["Circling"].normalizedTime += (Time.realtimeSinceStartup - prevTime) / 3.0f;
            animation.Sample();
        }
        prevTime = Time.realtimeSinceStartup;
    }
}
