/*
 * Loads the saved global data in Awake. Update then lets two frames pass and loads the menu scene
 * from the third frame on.
 */
using UnityEngine;
using System.Collections.Generic;

public class Preloader : MonoBehaviour {
    int curUpdate = 0;
    List<object> objs;

    void Awake() {
        GlobalDataKeeper.Load();
    }

    void Update() {
        if (curUpdate < 2) {
            curUpdate++;
        }
        else {
            Application.LoadLevel("menu");
        }
    }
}
