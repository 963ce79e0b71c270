/*
 * Explosion that damages each Mob-tagged collider entering it, skipping null, out-of-view and
 * digging enemies. Any survivor gets a Poison super weapon loaded from Resources, placed at it,
 * aimed at it and added to the spawn controller's list.
 */
using UnityEngine;

public class PoisonExplosion : BaseExplosion
{
    protected override void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Mob"))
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

            GameObject poison = Instantiate(Resources.Load("Prefabs/Items/SuperWeapons/Poison")) as GameObject;
            poison.transform.position = enemy.transform.position;
            poison.name = "Poison";
            poison.GetComponent<BaseSW>().target = enemy;
            SpawnController.runtime.superWeapons.Add(poison);
        }
    }
}
