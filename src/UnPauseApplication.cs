/*
 * When the app resumes from pause, rebuilds the achievements grid if a WindowAchivments instance
 * is registered.
 */
using UnityEngine;

public class UnPauseApplication : MonoBehaviour {

    private void OnApplicationPause(bool isPaused) {
        if (!isPaused)
        {
            Debug.Log("DF");
            if (WindowAchivments.runtime != null)
            {
                WindowAchivments.runtime.FillGrid();
            }
        }
    }
}
