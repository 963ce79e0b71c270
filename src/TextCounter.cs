using UnityEngine;

/// <summary>
/// Counts the label up from 0 to count in roughly 30 frames.
/// </summary>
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
        // This is integer division, so a count below 30 gives 0 and is raised to 1; count 45 gives
        // a step of 1, so it takes 45 frames.
        deltaCount = count / 30;
        if (deltaCount == 0 && count != 0) {
            deltaCount = 1;
        }
        startCount = 0;
    }

    void Update () {
        if (count != 0 && startCount != count) {
            startCount += deltaCount;
            // The value is clamped so the last step cannot go past count.
            if (startCount > count) {
                startCount = count;
            }
            lable.text = ((int)startCount).ToString();
        }
    }
}
