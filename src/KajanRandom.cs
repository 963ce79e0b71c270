/*
 * Moves the object up or down by one local unit per frame, reversing after a random 1, 2 or 3
 * seconds.
 */
using UnityEngine;

public class KajanRandom : MonoBehaviour {

    float time;
    int Direction = 1;
	void Start () {
        time = GetRandomTime();
	}
	
	void Update () {
        if (time < 0)
        {
            time = GetRandomTime();
            Direction *= -1;
        }
            time -= Time.deltaTime;
            transform.localPosition += new Vector3(0, Direction, 0);
	}

    int GetRandomTime()
    {
        return Random.Range(1, 4);
    }
}
