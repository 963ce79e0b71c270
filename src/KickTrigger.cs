/*
 * Trigger on a child of an enemy that forwards contacts to the parent BaseEnemy. Entering an
 * object named Collider calls Kick with that object's parent, and leaving it calls UnKick.
 * Entering StopCollider halts the parent and stops its animation, but only when Dummy's enemies
 * list contains the parent.
 */
using UnityEngine;

public class KickTrigger : BaseObject 
{
    BaseEnemy parent;
    
    // Use this for initialization
	void Start () 
    {
        parent = transform.parent.GetComponent<BaseEnemy>();
	}
	void OnTriggerEnter(Collider collider)
    {
        if (collider.name == "Collider")
        {
            parent.Kick(collider.transform.parent);
        }

        if (collider.name == "StopCollider" && Dummy.runtime.enemies.Contains(parent))
        {
            parent.IsCanMove = false;
            parent.StopAnimation();
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.name == "Collider")
        {
            parent.UnKick();       
        }
    }
}
