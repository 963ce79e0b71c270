/*
 * Short-lived blast that damages and throws enemies. Explode plays a sound and spawns an effect
 * registered in SpawnController's effects. It also enables the trigger collider and stores the
 * damage. OnTriggerEnter then hits each mob that enters. Update removes the weapon object from
 * superWeapons and destroys it a few frames later.
 */
using UnityEngine;

public class BaseExplosion : BaseObject
{
    public float baseForce;
    public GameObject effect;

    private int frameCount;
    protected float damage;
    public bool isSuperWeapon;

    public void Explode(float dmg, bool isDragon = false)
    {
        Sound(isDragon);
        GameObject newEffect = Instantiate(effect) as GameObject;
        newEffect.transform.position = transform.position - new Vector3(0,4,0);
        SpawnController.runtime.effects.Add(newEffect);

        collider.enabled = true;

        frameCount = 0;
        damage = dmg;
    }

    public virtual void Sound(bool isDragon = false)
    {
        if(!isDragon) SoundController.SoundPlay("Bomb1");
        else
        {
            string num = string.Empty;
            // Random.Range with ints excludes the maximum, so variant is 0, 1 or 2; 0 plays
            // "fireball" with no suffix, and 1 or 2 add that digit.
            int variant = Random.Range(0, 3);
            if(variant != 0) num = variant.ToString();
            SoundController.SoundPlay("fireball" + num);
        }
    }

    void Update()
    {
        // Post-increment compares the old value. After a reset to 0, Updates see 0 and 1 and pass
        // on the third. The grandparent is destroyed when it exists, otherwise the parent.
        if (frameCount++ > 1)
        {
            if (transform.parent.parent != null)
            {
                SpawnController.runtime.superWeapons.Remove(transform.parent.parent.gameObject);
                Destroy(transform.parent.parent.gameObject);
            }
            else
            {
                SpawnController.runtime.superWeapons.Remove(transform.parent.gameObject);
                Destroy(transform.parent.gameObject);
            }
        }

    }

    protected virtual void OnTriggerEnter(Collider collider)
    {

        if (collider.tag == "Mob")
        {
            BaseEnemy mob = collider.GetComponent<BaseEnemy>();
            if (mob == null || !mob.isInGameView || mob.isDiggering) return;
            mob.isAfterExplode = true;
            if (!isSuperWeapon)
            {
                mob.Damage(damage, true, true, false);
            }
            else
            {
                mob.Damage(damage, true, false, true);
            }

            // Flying or digging mobs take damage but are not thrown. Others leave kinematic
            // control and get gravity, so the force below moves them.
            if (mob.isFlying || mob.isDiggering) return;
            mob.IsCanMove = false;
            mob.ChoseAnimation(ZombieAnimations.Fly);

            collider.rigidbody.isKinematic = false;
            collider.rigidbody.WakeUp();
            if (!collider.rigidbody.useGravity) collider.rigidbody.useGravity = true;

            var columnPos = collider.transform.position;
            var baseBombPos = transform.position;

            // The offset runs to the middle height of the mob's BoxCollider. Its unit vector is
            // divided by the distance, so the push weakens farther away. For example, offset (3,
            // 4) gives distance 5, unit vector (0.6, 0.8) and result (0.12, 0.16), which the 0.2
            // floor below raises to (0.12, 0.2).
            var direction = new Vector3(columnPos.x - baseBombPos.x, columnPos.y + ((collider as BoxCollider).size.y / 2) - baseBombPos.y, 0).normalized / new Vector3(columnPos.x - baseBombPos.x, columnPos.y + ((collider as BoxCollider).size.y / 2) - baseBombPos.y, 0).magnitude;

            if (direction.y < 0.2f) direction.y = 0.2f;

            // A random scale between 0.5 and 1.5 varies each mob's push.
            direction = direction * Random.Range(0.5f, 1.5f);

            collider.rigidbody.AddForce(baseForce * direction, ForceMode.Force);
        }
    }


}
