/*
 * Flies a super-weapon plane across the scene, dropping bombs at a random interval until it passes
 * a wall threshold, then stops its looping sound and destroys itself. Each bomb is made from the
 * inherited effect prefab at height 80 under the plane, pushed sideways along dir, given this
 * plane's damage and registered in the spawn controller's effects list.
 */
using UnityEngine;

public class Airstrike : BaseSW
{
    /// <summary>
    /// The values act as a sign: Update multiplies them into the 40 units-per-second move and the
    /// 1000 bomb force, so None gives zero for both.
    /// </summary>
    public enum Direction { Left = -1, Right = 1, None = 0 };
    public Direction dir;
    float curTime;
    float shootTime;
    // Use this for initialization
    void Start()
    {
        shootTime = Random.Range(0.3f, 0.6f);
        // Starting the timer at the interval drops the first bomb on the first Update.
        curTime = shootTime;
        SoundController.SoundPlay("Airstrike1", true);
        // Damage is read from the upgrade table at the current Airstrike level.
        damage = UpgradeController.SWItem[(int)SuperWeapons.Airstrike].damage[UpgradeController.UpgradeStatus["Airstrike"]];
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(new Vector3((int)dir * 40 * Time.deltaTime, 0, 0));

        if (dir == Direction.Left)
        {
            if (transform.position.x < BorderChange.runtime.rightWall.position.x + 40)
            {
                SoundController.SoundStop("Airstrike1");
                Destroy(gameObject);
            }
        }
        else
        {
            if (transform.localScale.x != -1)
            {
                transform.localScale = new Vector3(-1, 1, 1);
            }
            if (transform.position.x > BorderChange.runtime.leftWall.position.x - 40)
            {
                SoundController.SoundStop("Airstrike1");
                Destroy(gameObject);
            }
        }
        curTime += Time.deltaTime;
        if (curTime >= shootTime)
        {
            Transform positionStorage = Instantiate(effect) as Transform;
            GameObject bullet = positionStorage.gameObject;
            bullet.transform.position = new Vector3(transform.position.x, 80, transform.position.z);
            bullet.rigidbody.AddForce(new Vector3(1000 * (int)dir, 0, 0));
            bullet.GetComponent<AirstrikeBullet>().damage = damage;
            SpawnController.runtime.effects.Add(bullet);
            curTime = 0;
        }
    }
}
