/*
 * Falling-rock super weapon. Touching the collider named Down plays its sound and animation and
 * stops its physics. Any mob it touches, before or after landing, takes its damage, stops moving
 * and plays the HitV animation. Once the animation has started and then finished, Update removes
 * the rock from the spawn controller's super-weapon list and destroys it.
 */
using UnityEngine;

public class Cobble : BaseSW
{
    bool isAnimStarted;
    void Start()
    {
        damage = UpgradeController.SWItem[(int)SuperWeapons.Cobble].damage[UpgradeController.UpgradeStatus["Cobble"]];
    }

    void OnTriggerEnter(Collider collision)
    {

        if (collision.name == "Down")
        {
            SoundController.SoundPlay("Cobble", false);
            animation.Play();
            rigidbody.useGravity = false;
            rigidbody.velocity = Vector3.zero;
            isAnimStarted = true;
        }
        if (collision.tag == "Mob")
        {
            BaseEnemy enemy = collision.gameObject.GetComponent<BaseEnemy>();
            if (enemy != null)
            {
                enemy.Damage(damage, true, false,true);
                enemy.IsCanMove = false;
                enemy.ChoseAnimation(ZombieAnimations.HitV);
            }
        }
    }

    void Update()
    {
        if (isAnimStarted && animation.isPlaying == false)
        {
            SpawnController.runtime.superWeapons.Remove(gameObject);
            Destroy(gameObject);
        }
    }
}
