/*
 * Counts Mob-tagged colliders entering its trigger; each enable resets the count to 1, so one mob
 * gives 2.
 */
using UnityEngine;

public class MobDetectionCollider : BaseObject 
{
    public int mobsDetected;

    void OnEnable()
    {
        mobsDetected = 1;
    }

    void OnTriggerEnter(Collider collider)
    {
        if(collider.gameObject.tag == "Mob")
        {
            mobsDetected += 1;
        }
    }
}
