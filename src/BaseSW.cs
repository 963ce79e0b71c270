/*
 * Fields shared by super-weapon objects: damage, active time, spawned effect prefab and target
 * enemy.
 */
using UnityEngine;

public class BaseSW : BaseObject 
{
    public float damage;
    public float activeTime;
    public Transform effect;
    public BaseEnemy target;
}
