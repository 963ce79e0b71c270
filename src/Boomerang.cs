using UnityEngine;

/// <summary>
/// Throwing weapon: both Shot overloads ignore the enemy and throw toward the far wall.
/// </summary>
public class Boomerang : BaseGun
{

    public override void Shot()
    {
        CreateBullet();
    }

    public override void Shot(BaseEnemy enemy)
    {
     
        CreateBullet();
    }

    void CreateBullet()
    {
        GameObject go = Instantiate(bullet) as GameObject;
        go.transform.position = transform.position;
        go.transform.rotation = transform.rotation;
        go.transform.localScale = transform.localScale;
        // Aiming at mobs walking Right aims at the right wall and sets direction -1; mobs walking
        // Left are aimed at the left wall with direction 1.
        float borderX = AttackController.runtime.curDirection == MobDirection.Right ? BorderChange.runtime.rightWall.position.x : BorderChange.runtime.leftWall.position.x;
        go.GetComponent<BoomerangBullet>().targetForward = new Vector3(borderX, 4, transform.position.z);
        go.GetComponent<BoomerangBullet>().direction = AttackController.runtime.curDirection == MobDirection.Right ? -1 : 1;
        // The held weapon destroys itself on each throw, so one instance throws only once.
        Destroy(gameObject);
    }
}
