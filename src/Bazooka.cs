/*
 * Gun that fires rockets along an arc, either at an enemy's position or, with no enemy, at x =
 * -100 or x = 100 depending on the camera direction. Both Shot overloads play the inherited effect
 * and then call CreateBullet. CreateBullet spawns a rocket from the bullet prefab at the
 * baseBullet placeholder, fills in the BazookaBullet's start, finish and middle points and its
 * damage, and adds it to the spawn controller's bullets list.
 */
using UnityEngine;

public class Bazooka : BaseGun 
{
    Camera camera3D;
    public GameObject baseBullet;
    public GameObject pin;
    // Use this for initialization
    void Start ()
    {
        camera3D = ( CameraController.FindObjectOfType(typeof(CameraController)) as CameraController).GetComponent<Camera>();
	}

    public override void Shot(BaseEnemy enemy)
    {

        CreateEffect();
        CreateBullet(enemy);
        // The aim is drawn from the gun's aim point to the enemy's shoot point, but the rocket
        // flies to the enemy's transform position.
        BasePrincess.runtime.aim.Show(aimPosition.position, enemy.shootPoint.position);       
    }

    public override void Shot()
    {
 
        CreateEffect();
        if (CameraController.runtime.Direction == CameraDirection.Left || CameraController.runtime.Direction == CameraDirection.Center)
        {
            // Camera facing Left or Center sends the rocket toward x = -100; every other
            // direction sends it toward x = 100.
            CreateBullet(new Vector3(-100, 6, -10));
        }
        else
        {
            CreateBullet(new Vector3(100, 6, -10));

        }

    }

    #region Create Bullet
    public GameObject CreateMobEffect(Vector3 targetPosition)
    {
        return null;
    }


    public virtual void CreateBullet(BaseEnemy enemy)
    {
        CreateBullet(enemy.transform.position);
    }

    public virtual void CreateBullet(Vector3 target)
    {
        GameObject go = Instantiate(bullet) as GameObject;
        go.transform.localScale = new Vector3(5, 5, 5);
        go.transform.localPosition = baseBullet.transform.position;
        go.transform.rotation = baseBullet.transform.rotation;
        go.name = "Bullet_" + name;
        go.GetComponent<BazookaBullet>().startPoint = go.transform.position;
        go.GetComponent<BazookaBullet>().finishPoint = target;
        // The arc's control point is halfway along x at height 40: a start x of 0 and a target x
        // of -100 give (-50, 40, start z).
        go.GetComponent<BazookaBullet>().middlePoint = new Vector3((go.transform.position.x + target.x) / 2, 40, go.transform.position.z);
        go.GetComponent<BazookaBullet>().sight = CreateMobEffect(new Vector3(target.x , target.y +10, -30));
        go.GetComponent<BazookaBullet>().damage = damage;
        SpawnController.runtime.bullets.Add(go);
        if (baseBullet.renderer != null)
        {
            Destroy(baseBullet);
        }
    }
    #endregion
}
