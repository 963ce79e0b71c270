/*
 * Spawns a copy of a randomly chosen heart at random intervals of 5 to 15 seconds. Each copy is
 * placed 20 units above this object under the same parent, tweened 100 units upward over 10
 * seconds, and then destroyed.
 */
using System;
using UnityEngine;

public class SpawnHeartMenu : BaseObject {
    public Transform[] hearts;

    private float timeForHeartSpawn = 0f;
    private float curTimeForHeartSpawn;
    private float minTimeForHeartSpawn = 5f;
    private float maxTimeForHeartSpawn = 15f;

    void Start() {
        curTimeForHeartSpawn = 0f;
        timeForHeartSpawn = UnityEngine.Random.Range(minTimeForHeartSpawn, maxTimeForHeartSpawn);
    }

    void Update() {
        // The timer grows only on frames without a spawn. It restarts from zero with a freshly
        // rolled interval after each heart.
        if (curTimeForHeartSpawn >= timeForHeartSpawn) {
            int heartNum = UnityEngine.Random.Range(0, hearts.Length);
            var heart = Instantiate(hearts[heartNum]) as Transform;
            // The copy shares this object's parent, so the +20 offset is in that parent's local
            // space. Its scale is copied from the prefab because Instantiate and reparenting do
            // not reset it to the prefab's value.
            heart.parent = this.transform.parent;
            heart.localScale = hearts[heartNum].localScale;
            heart.localPosition = this.transform.localPosition + new Vector3(0f, 20f, 0f);

            TweenPosition tweenPos = heart.gameObject.AddComponent<TweenPosition>();
            tweenPos.from = heart.localPosition;
            tweenPos.to = heart.localPosition + new Vector3(0f, 100f, 0f);
            tweenPos.duration = 10f;
            GameObject.Destroy(tweenPos.gameObject, 10f);

            timeForHeartSpawn = UnityEngine.Random.Range(minTimeForHeartSpawn, maxTimeForHeartSpawn);
            curTimeForHeartSpawn = 0f;
        }
        else {
            curTimeForHeartSpawn += Time.deltaTime;
        }
    }
}
