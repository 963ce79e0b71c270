/*
 * Encases a target enemy in ice. The object parents itself to the target, sets the target's
 * isFreezed flag and fades the ice sprite in. After activeTime it plays a melt effect, then
 * destroys itself and clears the flag. A second ending runs when FreezeEnd is called: the object
 * detaches from the target, plays the child animation, reports to
 * SpawnController.runtime.DecreaseQuantity and then destroys itself. isDestroyed ensures that
 * whichever ending starts first suppresses the other ending's cleanup.
 */
using UnityEngine;

public class Freeze : BaseSW
{
    public GameObject freeze;
    public GameObject freezeEffect;
    public GameObject freezeEndEffect;

    private float startTime;
    private bool isDestroyStarted;
    private bool isFreezing;
    private bool isMelting;

    private UISprite freezeSprite;
    private UISprite effectSprite;
    private UISprite endEffectSprite;

    private UISpriteAnimation anim;

    private int curFrame;
    public bool isDestroyed;

    private void Start()
    {
        isDestroyStarted = false;
        isDestroyed = false;
        target.isFreezed = true;
        isFreezing = true;
        isMelting = false;
        transform.parent = target.transform;
        startTime = Time.timeSinceLevelLoad;
        anim = transform.GetChild(0).GetComponent<UISpriteAnimation>();
        anim.enabled = false;

        freezeSprite = freeze.GetComponent<UISprite>();
        effectSprite = freezeEffect.GetComponent<UISprite>();
        endEffectSprite = freezeEndEffect.GetComponent<UISprite>();
        base.transform.Translate(new Vector3(0, 0, -3));

        freezeSprite.alpha = 0.0f;
        effectSprite.alpha = 1.0f;
        curFrame = 0;

        // This replaces any inspector value, so the freeze lasts five seconds.
        activeTime = 5.0f;

        if (transform.parent != null && transform.parent.GetComponent<BaseEnemy>() != null)
        {
            transform.parent.GetComponent<BaseEnemy>().freeze = this;
            transform.parent.GetComponent<BaseEnemy>().isFreezed = true;
        }
    }

    private void Update()
    {
        // The fade advances one step per frame for 12 frames. The ice alpha rises 0.1 per frame
        // while the flash sprite's alpha falls 0.05 per frame, reaching 0.4 when effect is
        // destroyed at frame 12.
        if (isFreezing)
        {
            ++curFrame;
            freezeSprite.alpha = curFrame * 0.1f;
            effectSprite.alpha = 1.0f - curFrame * 0.05f;

            if (curFrame == 12)
            {
                isFreezing = false;
                Destroy(effect);
            }
        }

        if (Time.timeSinceLevelLoad - startTime > activeTime)
        {
            // Starting the melt sets isDestroyed, so a later FreezeEnd animation will not call
            // DecreaseQuantity.
            if (!isDestroyed && !isDestroyStarted)
            {
                isMelting = true;
                isDestroyed = true;
                freeze.SetActive(false);
                freezeEndEffect.SetActive(true);
            }
        }

        if (isMelting)
        {
            if (!freezeEndEffect.GetComponent<UISpriteAnimation>().isPlaying || !freezeEndEffect.GetComponent<UISpriteAnimation>().enabled)
            {
                Destroy(gameObject);
                // Destroy takes effect at the end of the frame, so the parent can still be reached
                // here to clear isFreezed.
                if (transform.parent != null && transform.parent.GetComponent<BaseEnemy>() != null)
                {
                    transform.parent.GetComponent<BaseEnemy>().isFreezed = false;
                }
            }
        }

        if (isDestroyStarted)
        {
            if (!anim.isPlaying)
            {
                if (!isDestroyed)
                {
                    SpawnController.runtime.DecreaseQuantity();
                    Destroy(gameObject);
                    isDestroyed = true;
                }
            }
        }
    }

    /// <summary>
    /// This only clears the target's flag; the freeze object keeps running its own timers.
    /// </summary>
    public void ForceUnfreeze()
    {
        if (transform.parent != null && transform.parent.GetComponent<BaseEnemy>() != null)
        {
            transform.parent.GetComponent<BaseEnemy>().isFreezed = false;
        }
    }

    public void FreezeEnd()
    {
        anim.enabled = true;
        isDestroyStarted = true;
        // Once detached, destroying the former target no longer removes this object along with it
        // while the end animation plays.
        transform.parent = null;
    }
}
