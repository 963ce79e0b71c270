/*
 * Sends packs of menu mobs across the screen, alternating between two states. While a pack runs,
 * one random prefab spawns after each random gap taken from the min/max mob fields. Each mob is
 * placed at local (300, -275), scaled to the screen aspect and given a one-way MoveLooping from x
 * 430 to -430 at its MenuMob speed. Once countInPack mobs have spawned, the spawner waits a random
 * whole-second pause and then rolls a new pack size.
 */
using System;
using UnityEngine;

public class SpawnMenuMobs : BaseObject {
    public MenuMob[] baseMobs;

    public int maxCountInPack = 6;
    public int minCountInPack = 3;
    public int minTimeBeforePack = 3;
    public int maxTimeBeforePack = 6;
    public float minTimeBeforeMobInPack = 0.5f;
    public float maxTimeBeforeMobInPack = 1.5f;
    
    private int curCountInPack;
    private int countInPack;

    private float curTimeBeforePack;
    private float timeBeforePack;
    private float curTimeBeforeMobInPack;
    private float timeBeforeMobInPack;

    private bool isPackStarted = false;
    
    void Start() {
        isPackStarted = true;
        // Random.Range with ints excludes the upper bound, so adding 1 allows a full pack of
        // maxCountInPack.
        countInPack = UnityEngine.Random.Range(minCountInPack, maxCountInPack+ 1);
        timeBeforeMobInPack = UnityEngine.Random.Range(minTimeBeforeMobInPack, maxTimeBeforeMobInPack);
    }

    void Update() {
        if (isPackStarted) {
            if (curTimeBeforeMobInPack < timeBeforeMobInPack) {
                curTimeBeforeMobInPack += Time.deltaTime;
            }
            else {
                int mobNum = UnityEngine.Random.Range(0, baseMobs.Length);
                var mob = Instantiate(baseMobs[mobNum].baseMob, new Vector3(1000000f,1000000f,0), Quaternion.identity) as Transform;
                // localPosition is set only after parenting, so (300, -275) is measured relative
                // to this spawner.
                mob.parent = this.transform;
                Vector3 pos = mob.localPosition;
                pos.x = 300f;
                pos.y = -275f;
                mob.localPosition = pos;
                // Scale follows the aspect ratio. For example, 1920×1080 with ScaleY 1 gives 100 ×
                // 1920 / 1080 / 32 ≈ 5.56 on x and y.
                mob.localScale = new Vector3(100f * Screen.width / Screen.height / 32f * MenuController.ScaleY, 
                                             100f * Screen.width / Screen.height / 32f * MenuController.ScaleY, 
                                             1f);
                MoveLooping move = mob.gameObject.AddComponent<MoveLooping>();
                move.startX = 430f;
                move.endX = -430f;
                move.speed = baseMobs[mobNum].mobSpeed;
                move.isLooping = false;

                // Every mob prefab must carry a SpawnHeartMenu; it is switched on here so each mob
                // gives off hearts while walking.
                SpawnHeartMenu heartSpawner = mob.GetComponent<SpawnHeartMenu>();
                heartSpawner.enabled = true;

                curTimeBeforeMobInPack = 0f;
                timeBeforeMobInPack = UnityEngine.Random.Range(minTimeBeforeMobInPack, maxTimeBeforeMobInPack);
                curCountInPack++;

                if (curCountInPack == countInPack) {
                    isPackStarted = false;
                    // Both bounds are ints, so the int overload excludes the upper bound; the
                    // defaults 3 and 6 give a pause of 3, 4 or 5 seconds.
                    timeBeforePack = UnityEngine.Random.Range(minTimeBeforePack, maxTimeBeforePack);
                    curTimeBeforePack = 0f;
                    curCountInPack = 0;
                }
            }
        }
        else {
            if (curTimeBeforePack < timeBeforePack) {
                curTimeBeforePack += Time.deltaTime;
            }
            else {
                // The gap rolled after the previous pack's last mob also times this pack's first
                // mob, because curTimeBeforeMobInPack was zeroed then.
                isPackStarted = true;
                countInPack = UnityEngine.Random.Range(minCountInPack, maxCountInPack+ 1);
                curTimeBeforePack = 0f;
            }
        }
    }
}

/// <summary>
/// Inspector entry that pairs a mob prefab with the speed handed to its MoveLooping.
/// </summary>
[Serializable]
public class MenuMob {
    public Transform baseMob;
    public float mobSpeed = -0.1f;
}
