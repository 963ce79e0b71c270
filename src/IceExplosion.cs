/*
 * Explosion that damages each mob entering it, skipping null, out-of-view and digging ones. A mob
 * that survives gets a Freeze super weapon loaded from Resources, placed at its position, aimed at
 * it and added to the spawn controller's list. Its sound is the fireball clip whatever the value
 * of isDragon.
 */
using UnityEngine;

public class IceExplosion : BaseExplosion
{
    public override void Sound(bool isDragon)
    {
        SoundController.SoundPlay("fireball", false);
    }
    protected override void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Mob")
        {
            BaseEnemy enemy = collider.GetComponent<BaseEnemy>();
            if (enemy == null || enemy.isInGameView == false || enemy.isDiggering)
            {
                return;
            }
            enemy.Damage(damage, true, false,false);
            if (enemy.isDeath)
            {
                return;
            }

            GameObject freeze = Instantiate(Resources.Load("Prefabs/Items/SuperWeapons/Freeze")) as GameObject;
            freeze.transform.position = enemy.transform.position;
            freeze.name = "Freeze";
            freeze.GetComponent<BaseSW>().target = enemy;
            SpawnController.runtime.superWeapons.Add(freeze);
        }
    }
}
