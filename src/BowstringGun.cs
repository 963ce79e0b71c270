/*
 * Bow that keeps a disabled arrow on the string until it is shot. GetArrow instantiates the arrow
 * from the bullet prefab with its BaseBullet turned off, stores it as curBullet and turns it to
 * match the attack controller's facing. Update keeps the string and that arrow at bowstringParent.
 * Each Shot spawns a live arrow with curBullet's position, rotation and scale, sets its target or
 * direction and its damage, and destroys curBullet, so GetArrow has to run before every shot.
 */
using UnityEngine;

public class BowstringGun : BaseGun
{
    public Transform bowstringParent;
    public Transform bowstring;
    public bool isBowstringActive;
    public Transform lookPoint;

    void Update()
    {
        if (isBowstringActive && bowstringParent != null)
        {
            bowstring.position = bowstringParent.position;
        }

        if (curBullet != null && bowstringParent != null)
        {
            curBullet.position = bowstringParent.position;
        }
    }

    public void GetArrow()
    {
        GameObject go = Instantiate(bullet) as GameObject;
        go.GetComponent<BaseBullet>().enabled = false;
        curBullet = go.transform;
        curBullet.position = bowstringParent.position;
        // A y angle below 200 gives the rotation (0, 180, 180); any other angle gives (0, 300,
        // 180).
        if (AttackController.runtime.transform.localRotation.eulerAngles.y < 200)
        {
            curBullet.rotation = Quaternion.Euler(new Vector3(0, 180, 180));
        }
        else
        {
            curBullet.rotation = Quaternion.Euler(new Vector3(0, 300, 180));
        }
    }

    public override void Shot()
    {
        CreateBullet(new Vector3(100, 0, 0));
    }

    public override void Shot(BaseEnemy enemy)
    {
        // This bullet gets a homing target and, like the free shot below, the gun's damage.
        GameObject go = Instantiate(bullet) as GameObject;
        go.transform.position = curBullet.position;
        go.transform.rotation = curBullet.rotation;
        go.transform.localScale = curBullet.localScale;
        go.GetComponent<BaseBullet>().target = enemy.transform;
        go.GetComponent<BaseBullet>().damage = damage;
        Destroy(curBullet.gameObject);
    }

    void CreateBullet(Vector3 target)
    {
        GameObject go = Instantiate(bullet) as GameObject;
        go.transform.position = curBullet.position;
        go.transform.rotation = curBullet.rotation;
        go.transform.localScale = curBullet.localScale;
        // The direction is five times the offset: an arrow at (10, 5, 0) aimed at (100, 0, 0) gets
        // (450, -25, 0).
        go.GetComponent<BaseBullet>().directionBullet = (target - go.transform.position) * 5;
        go.GetComponent<BaseBullet>().damage = damage;
        Destroy(curBullet.gameObject);
    }
}
