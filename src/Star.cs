/*
 * Spinning star that fades out and is destroyed. Start caches its position, alpha and scale
 * tweens. Update turns it by rotationSpeed degrees about z each frame. After 7 seconds, if the
 * alpha and scale tweens are both off, Update restarts them to fade from 1 to 0 and shrink to zero
 * over 1.5 seconds, then resets the timer. Once the position tween is disabled, the object is
 * scheduled for destruction 3 seconds later, and this happens only once.
 */
using UnityEngine;

public class Star : MonoBehaviour
{
    public UISprite picture;
    public UILabel PictureLabel;
    public float rotationSpeed;
    public SuperWeapons swType;
    public float timeStartScale;
    public float timeEndScale;
    TweenPosition tween;
    TweenScale tweenScale;
    TweenAlpha tweenAlfa;
    Vector3 primeScale;
    float duration;
    bool isDestroyCalled;
    // Use this for initialization
    void Start()
    {
        tween = GetComponent<TweenPosition>();
        tweenAlfa = GetComponent<TweenAlpha>();
        tweenScale = GetComponent<TweenScale>();
    }

    // Update is called once per frame
    void Update()
    {
        duration += Time.deltaTime;
        if (duration > 7)
        {
            if (tweenAlfa.enabled == false && tweenScale.enabled == false)
            {
                duration = 0;
                tweenAlfa.from = 1;
                tweenAlfa.to = 0;
                tweenAlfa.duration = 1.5f;
                tweenScale.from = transform.localScale;
                tweenScale.to = Vector3.zero;
                tweenScale.duration = 1.5f;
                tweenAlfa.enabled = true;
                tweenScale.enabled = true;
                tweenScale.Reset();
                tweenAlfa.Reset();
            }
        }
        transform.Rotate(new Vector3(0, 0, rotationSpeed));
        if (tween.enabled == false && isDestroyCalled == false)
        {
            isDestroyCalled = true;
            Destroy(gameObject, 3);
        }
    }
}
