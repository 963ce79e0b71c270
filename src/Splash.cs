/*
 * Knockback trigger. Each living mob entering it takes damage and gets a woken, non-kinematic
 * rigidbody with gravity; it walks again and can move. It is then pushed by an impulse of 150
 * sideways and 70 upward.
 */
using UnityEngine;

public class Splash : MonoBehaviour
{
    public float damage;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Mob" && other.name.Contains("Death") == false)
        {
            BaseEnemy enemy = other.GetComponent<BaseEnemy>();
            enemy.Damage(damage, true, true, false);
            enemy.rigidbody.isKinematic = false;
            enemy.rigidbody.WakeUp();
            enemy.ChoseAnimation(ZombieAnimations.Walk);
            if (enemy.IsCanMove == false)
            {
                enemy.IsCanMove = true;
            }
            if (enemy.rigidbody.useGravity == false)
            {
                enemy.rigidbody.useGravity = true;
            }

            // The push points away from the splash: a splash at x 5 and an enemy at x 3 give
            // (-150, 70, 0).
            enemy.rigidbody.AddForce(new Vector3(150 * (transform.position.x > enemy.transform.position.x ? -1 : 1), 70, 0), ForceMode.Impulse);
        }
    }
}
