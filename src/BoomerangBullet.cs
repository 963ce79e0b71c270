/*
 * Boomerang that flies to targetForward, hangs there for outTime seconds, drops 4 units and flies
 * back toward the princess's x, spinning 10 degrees each frame. direction is the sign of travel
 * toward targetForward and decides when each leg has been passed. It hurts mobs only on the way
 * back, at most targetLimit of them, and skips colliders whose name contains Death.
 */
using UnityEngine;

public class BoomerangBullet : BaseBullet
{
    public int direction;
    public Vector3 targetForward;
    public Vector3 targetBack;

    bool isMoveForward;
    bool isMoveBack;
    Vector3 speedBack;
    Vector3 speedForward;
    float curTime;
    int targetCount;
    public int targetLimit = 5;
    float outTime = 1f;
    void Start()
    {
        transform.localScale *= 5;
        targetBack = new Vector3(BasePrincess.runtime.transform.position.x, 3, transform.position.z);
        // Forward speed is the whole displacement per second, so the outbound leg takes about one
        // second.
        speedForward = targetForward - transform.position;
        // The return speed is measured from targetForward raised by 2: a targetForward of (10, 4)
        // and a targetBack of (0, 3) give (-10, -3).
        speedBack = targetBack - (targetForward - new Vector3(0, -2, 0));
        isMoveForward = true;
        isMoveBack = false;
        curTime = 0;
        targetCount = 0;
    }
    void Update()
    {
        if (isMoveForward)
        {
            transform.position += speedForward * Time.deltaTime;
            if (transform.position.x * direction > targetForward.x * direction)
            {
                isMoveForward = false;
            }
        }
        if (isMoveBack == false && isMoveForward == false)
        {
            curTime += Time.deltaTime;
            if (curTime >= outTime)
            {
                isMoveBack = true;
                transform.position += new Vector3(0, -4, 0);
            }
        }
        if (isMoveBack)
        {
            transform.position += speedBack * Time.deltaTime;
            if (transform.position.x * direction < targetBack.x * direction)
            {
                Destroy(gameObject);
            }
        }
        transform.Rotate(new Vector3(0, 10, 0));
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Mob" && other.name.Contains("Death") == false && targetCount < targetLimit && isMoveBack)
        {
            BaseEnemy enemy = other.GetComponent<BaseEnemy>();
            targetCount++;    
            Damage(enemy);
            enemy.IsCanMove = false;
            enemy.ChoseAnimation(ZombieAnimations.HitV);
        }
    }
}
