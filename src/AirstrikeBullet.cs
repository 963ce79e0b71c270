/*
 * Airstrike bomb that gains 4 units of upward velocity every physics step. On entering the wall
 * named Down it turns off gravity, stops, and activates and detonates its explosion as a
 * super-weapon blast with its damage.
 */
using UnityEngine;

public class AirstrikeBullet : BaseObject
{
    public BaseExplosion explosion;
    public float damage;
    // Use this for initialization
    void Start()
    {
        damage = UpgradeController.SWItem[(int)SuperWeapons.Airstrike].damage[UpgradeController.UpgradeStatus["Airstrike"]];
    }

    void FixedUpdate()
    {
        rigidbody.velocity += new Vector3(0, 4, 0);
    }

    void OnTriggerEnter(Collider collision)
    {
        if (collision.tag == "Wall" && collision.name == "Down")
        {
            rigidbody.useGravity = false;
            rigidbody.velocity = new Vector3(0, 0, 0);
            explosion.gameObject.SetActive(true);
            explosion.isSuperWeapon = true;
            explosion.Explode(damage, false);
        }
    }
}
