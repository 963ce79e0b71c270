/*
 * Drops a decoy into the scene that captures walking mobs inside its trigger, puts a floating
 * marker over each one, and later releases them one at a time before destroying itself. The
 * trigger callbacks fill two parallel lists, enemies and effects, where effects[i] is the marker
 * above enemies[i]. Every add and remove changes both lists in the same step, so their indices
 * stay aligned. Update animates the drop and keeps the markers above their mobs. After activeTime
 * it sets isFinished, which makes all three trigger callbacks ignore further contacts. Each marker
 * GameObject is also registered in SpawnController.runtime.effects and removed from it on release.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Dummy : BaseSW
{
    public int maxCount = 5;
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened decoy.
    /// </summary>
    public static Dummy runtime;

    /// <summary>
    /// Captured mobs in capture order, capped at maxCount and kept index-aligned with effects.
    /// </summary>
    [NonSerialized]
    public List<BaseEnemy> enemies;
    /// <summary>
    /// Marker transforms, one for each entry in enemies at the same index.
    /// </summary>
    public List<Transform> effects;

    private float startTime;
    private bool isFinished;
    private float countTime;
    private bool animWasPlayed;
    /// <summary>
    /// Local position the decoy falls from; x and z come from the placed position, and y is driven
    /// by Update.
    /// </summary>
    private Vector3 dropPosition;

    private void Awake()
    {
        runtime = this;
    }

    private void Start()
    {
        countTime = 0.0f;
        isFinished = false;
        enemies = new List<BaseEnemy>();
        effects = new List<Transform>();
        startTime = Time.timeSinceLevelLoad;
        // The drop starts at y 60, and Update lowers it 6 units per frame to -6 over 11 frames
        // (60, 54, ..., 0, -6) before playing the animation.
        dropPosition = transform.localPosition;
        dropPosition.y = 60.0f;
    }

    private void OnTriggerEnter(Collider collision)
    {
        if (isFinished )
        {
            return;
        }
        if (collision.tag == "Mob")
        {
            BaseEnemy enemy = collision.gameObject.GetComponent<BaseEnemy>();
            if (enemy != null)
            {
                // A mob is captured only while it is walking, is not already held by a decoy, and
                // fewer than maxCount mobs are held.
                if (enemy._curType == ZombieAnimations.Walk &&
                    enemies.Count < maxCount &&
                    enemy.isDummied == false)
                {
                    enemy.isDummied = true;
                    Transform marker = Instantiate(effect) as Transform;
                    marker.position = enemy.transform.position + new Vector3(0, 7, 0);
                    // The marker sits 7 units above the mob, and its first child tweens between
                    // heights 7 and 12.
                    marker.GetChild(0).GetComponent<TweenPosition>().from = new Vector3(0, 7, 0);
                    marker.GetChild(0).GetComponent<TweenPosition>().to = new Vector3(0, 12, 0);
                    effects.Add(marker);
                    enemies.Add(enemy);
                    SpawnController.runtime.effects.Add(marker.gameObject);
                }
            }
        }
    }

    private void OnTriggerStay(Collider collision)
    {
        if (isFinished)
        {
            return;
        }
        if (collision.tag == "Mob")
        {
            BaseEnemy enemy = collision.gameObject.GetComponent<BaseEnemy>();
            // Stay repeats the capture test for mobs already inside. A mob that was not walking on
            // entry, or arrived while the list was full, is picked up once it walks and a slot is
            // free. The Contains check stops a second marker being added.
            if (enemy != null && !enemies.Contains(enemy))
            {
                if (enemy._curType == ZombieAnimations.Walk &&
                    enemies.Count < maxCount &&
                    enemy.isDummied == false)
                {
                    enemy.isDummied = true;
                    Transform marker = Instantiate(effect) as Transform;
                    marker.position = enemy.transform.position + new Vector3(0, 7, 0);
                    marker.GetChild(0).GetComponent<TweenPosition>().from = new Vector3(0, 7, 0);
                    marker.GetChild(0).GetComponent<TweenPosition>().to = new Vector3(0, 12, 0);
                    effects.Add(marker);
                    enemies.Add(enemy);
                    SpawnController.runtime.effects.Add(marker.gameObject);
                }
            }
        }
    }

    private void OnTriggerExit(Collider collision)
    {
        if (isFinished)
        {
            return;
        }
        if (collision.tag == "Mob")
        {
            BaseEnemy enemy = collision.gameObject.GetComponent<BaseEnemy>();
            if (enemy != null && enemies.Contains(enemy))
            {
                // A captured mob that leaves while walking or kicking is released; in any other
                // state it stays in the list and keeps its marker.
                if ((enemy._curType == ZombieAnimations.Walk) || (enemy._curType == ZombieAnimations.Kick))
                {
                    enemy.isDummied = false;
                    // The marker is found through the enemy's index before either list changes,
                    // which relies on the two lists being aligned.
                    Transform marker = effects[enemies.IndexOf(enemy)];
                    Destroy(marker.gameObject);
                    effects.Remove(marker);
                    enemies.Remove(enemy);
                    SpawnController.runtime.effects.Remove(marker.gameObject);
                }
            }
        }
    }

    private void Update()
    {
        if (dropPosition.y > -6.0f)
        {
            dropPosition.y -= 6.0f;
            transform.localPosition = dropPosition;
        }
        else if (!animWasPlayed)
        {
            animation.Play();
            animWasPlayed = true;
        }
        // Each frame, the markers follow their mobs at the same 7-unit offset used on capture.
        for (int i = 0; i < enemies.Count; i++)
        {
            effects[i].position = enemies[i].transform.position + new Vector3(0, 7, 0);
        }
        // Once activeTime has passed, countTime starts accumulating and isFinished stops all
        // trigger handling.
        if (Time.timeSinceLevelLoad - startTime > activeTime)
        {
            countTime += Time.deltaTime;
            if (!isFinished)
            {
                isFinished = true;
            }

            if (enemies != null)
            {
                if (enemies.Count != 0)
                {
                    // One random captured mob is released each time more than 0.05 s has
                    // accumulated, so five held mobs are freed in roughly a quarter of a second.
                    if (countTime > 0.05)
                    {
                        int index = UnityEngine.Random.Range(0, enemies.Count);
                        BaseEnemy enemy = enemies[index];
                        enemy.isDummied = false;
                        SpawnController.runtime.effects.Remove(effects[index].gameObject);
                        Destroy(effects[index].gameObject);
                        // The marker and its enemy are removed in the same step, so both lists
                        // shrink together.
                        effects.Remove(effects[index]);
                        enemies.Remove(enemy);
                        countTime = 0.0f;
                    }
                }
                // The decoy destroys itself once nothing is held, which includes the case where
                // nothing was ever captured.
                if (enemies.Count == 0)
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
