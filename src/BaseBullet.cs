/*
 * Moves a projectile toward a target and applies its hit on contact. Start registers the bullet
 * with SpawnController.runtime, then fixes a straight-line velocity once from where the target is
 * at that moment, so the bullet does not follow it. Tower bullets damage the tower when they touch
 * an object named "Collider"; enemy bullets damage an enemy on its "towerTrigger" collider and
 * knock it away from the princess.
 */
using UnityEngine;

public class BaseBullet : BaseObject
{

    public float bulletSpeed;
    public float damage;
    public Transform target;
    public Vector3 speed;
    public  TargetType targetType;
    public Vector3 directionBullet = Vector3.zero;
    bool isDamaged;

    void Start()
    {
        if (!SpawnController.runtime.bullets.Contains(gameObject))
        {
            SpawnController.runtime.bullets.Add(gameObject);
        }
        if (target == null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            transform.LookAt(target.transform.position, Vector3.down);
            transform.Rotate(new Vector3(0f, -90f, 0f), Space.Self);
            // Example: bullet at (0,0,0), enemy target at (10,0,0): aim point (10,3,0), speed
            // (50,15,0), arriving in 0.2 s; tower targets use the offset (0,-3,-10) instead.
            speed = (target.transform.position + new Vector3(0, targetType == TargetType.Enemy ? 3 : -3, targetType == TargetType.Enemy ? 0 : -10) - transform.position) * 5;
            if (targetType == TargetType.Tower)
            {
                // Cancels the factor 5, so a tower bullet covers the gap in about 1 s.
                speed /= 5;
            }
        }
    }

    protected virtual void Update()
    {
        if (directionBullet != Vector3.zero)
        {
            transform.position += directionBullet * Time.deltaTime;
        }
        if (target != null)
        {
            transform.position += speed * Time.deltaTime;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Wall" && targetType != TargetType.Tower)
        {
            Destroy(this.gameObject);
        }
        if (targetType == TargetType.Tower)
        {
            if (other.name == "Collider")
            {
                if (target.GetComponent<BaseTower>() != null)
                {
                    target.GetComponent<BaseTower>().Damage(damage);
                }
                else target.parent.GetComponent<BaseTower>().Damage(damage);
                Destroy(this.gameObject);
            }
        }
        else
        {
            if (other.name == "towerTrigger" && !isDamaged)
            {
                // Guards against a second trigger in the same frame, since Destroy only removes
                // the object at the end of the frame.
                isDamaged = true;
                BaseEnemy enemy = other.transform.findBaseParent().gameObject.GetComponent<BaseEnemy>();
                Destroy(this.gameObject);
                Damage(enemy);
                enemy.rigidbody.isKinematic = false;
                enemy.rigidbody.WakeUp();
                if (!enemy.IsCanMove)
                {
                    enemy.IsCanMove = true;
                }
                if (!enemy.rigidbody.useGravity)
                {
                    enemy.rigidbody.useGravity = true;
                }
                // Impulse of 150 sideways away from the princess plus 70 upward; e.g. princess at
                // x 5 and enemy at x 2 gives -150.
                enemy.rigidbody.AddForce(new Vector3(150 * (BasePrincess.runtime.transform.position.x > enemy.transform.position.x ? -1 : 1), 70, 0), ForceMode.Impulse);
            }
        }
    }
    protected void Damage(BaseEnemy enemy)
    {
        if (enemy != null)
        {
            enemy.Damage(damage, true, true, false);
        }
    }

    public enum TargetType
    {
        Enemy,
        Tower
    }
}
