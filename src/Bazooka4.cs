/*
 * Bazooka variant with several preplaced rockets. Each CreateBullet launches from
 * baseBullets[currBullet] and gives the rocket a straight-line speed through GetSpeed instead of
 * an arc. It then destroys that placeholder and moves currBullet to the next one.
 */
using UnityEngine;

public class Bazooka4 : Bazooka
{
    public GameObject[] baseBullets;
    int currBullet;

    public override void CreateBullet(Vector3 target)
    {
        GameObject go = Instantiate(bullet) as GameObject;
        go.transform.localScale = new Vector3(5, 5, 5);
        go.transform.localPosition = baseBullets[currBullet].transform.position;
        go.transform.rotation = baseBullets[currBullet].transform.rotation;
        go.name = "Bullet_" + name;
        go.GetComponent<BazookaBullet>().startPoint = go.transform.position;
        go.GetComponent<BazookaBullet>().finishPoint = target;
        go.GetComponent<BazookaBullet>().damage = damage;
        // GetSpeed reads startPoint and finishPoint, so it runs after both are set.
        go.GetComponent<BazookaBullet>().GetSpeed();
        SpawnController.runtime.bullets.Add(go);
        Destroy(baseBullets[currBullet]);
        currBullet++;
    }
}
