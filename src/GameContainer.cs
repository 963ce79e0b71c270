/*
 * Keeps the first GameContainer as the static runtime instance; any later copy destroys its own
 * GameObject in Awake.
 */
using UnityEngine;

public class GameContainer : MonoBehaviour {
    public static GameContainer runtime;

    public GameObject[] weaponBtn;

    void Awake() {
        if (runtime != null) {
            Destroy(this.gameObject);
        }
        else {
            runtime = this;
        }
    }
}
