/*
 * Counts the UILabel on this object up from 0 to count, adding count/30 each frame and showing the
 * truncated integer. Restart rewinds the count and must be called after count changes.
 */
using UnityEngine;

public class TextCounter : MonoBehaviour {
    public float timeDelay = 0.05f;
    public int count = 0;
    
    private UILabel lable;
    private float _timeDelay;
    private float startCount;
    private float deltaCount;

    void Start () {
        lable = this.transform.GetComponent<UILabel>();
        Restart();
    }

    public void Restart() {
        _timeDelay = timeDelay;
        // The step is a thirtieth of count, so any count takes 30 frames.
        deltaCount = count / 30f;
        if (deltaCount == 0 && count != 0) {
            deltaCount = 1;
        }
        startCount = 0;
    }

    void Update () {
        // Stops once startCount reaches count; a count of 0 never updates the label.
        if (count != 0 && startCount != count) {
            startCount += deltaCount;
            // Clamping absorbs float rounding so the last value shown is exactly count; for
            // example, count 7 steps by about 0.233 and ends on 7.
            if (startCount > count) {
                startCount = count;
            }
            lable.text = ((int)startCount).ToString();
        }
    }
}
