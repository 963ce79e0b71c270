/*
 * Attaches a poison cloud to a target enemy, sets the enemy's isPoisoned flag and damages it once
 * per second until the effect ends. The poison sprite fades in over 12 frames. After activeTime,
 * an end effect plays, and the object destroys itself when that effect finishes. A second ending
 * runs through FreezeEnd: the object detaches, plays the child animation, then calls
 * SpawnController.runtime.DecreaseQuantity and destroys itself.
 */
using UnityEngine;

public class Poison : BaseSW
{
    public GameObject poison;
    public GameObject poisonEffect;
    public GameObject poisonEndEffect;

    private float startTime;
    private bool isDestroyStarted;
    private bool isPoisoning;
    private bool isCureing;

    private UISprite poisonSprite;
    private UISprite effectSprite;
    private UISprite endEffectSprite;

    private UISpriteAnimation anim;

    private int curFrame;
    public bool isDestroyed;

    private float curDelay;
    /// <summary>
    /// Seconds between damage ticks.
    /// </summary>
    private float damageDelay = 1.0f;

    private void Start()
    {
        isDestroyStarted = false;
        isDestroyed = false;
        target.isPoisoned = true;
        isPoisoning = true;
        isCureing = false;
        transform.parent = target.transform;
        startTime = Time.timeSinceLevelLoad;
        anim = transform.GetChild(0).GetComponent<UISpriteAnimation>();
        anim.enabled = false;

        poisonSprite = poison.GetComponent<UISprite>();
        effectSprite = poisonEffect.GetComponent<UISprite>();
        endEffectSprite = poisonEndEffect.GetComponent<UISprite>();
        base.transform.Translate(new Vector3(0, 0, -3));

        poisonSprite.alpha = 0.0f;
        effectSprite.alpha = 1.0f;
        curFrame = 0;

        // Five seconds of poison gives about five damage ticks, plus any ticks that land while the
        // end effect is still playing.
        activeTime = 5.0f;

        if (transform.parent != null && transform.parent.GetComponent<BaseEnemy>() != null)
        {
            transform.parent.GetComponent<BaseEnemy>().poison = this;
        }
    }

    private void Update()
    {
        if (isPoisoning)
        {
            ++curFrame;
            poisonSprite.alpha = curFrame * 0.1f;
            effectSprite.alpha = 1.0f - curFrame * 0.05f;

            if (curFrame == 12)
            {
                isPoisoning = false;
                Destroy(effect);
            }
        }

        curDelay += Time.deltaTime;
        // curDelay is reset to zero rather than reduced by damageDelay. The time past the
        // threshold is dropped, so ticks fall slightly later than exactly once per second.
        if (curDelay >= damageDelay)
        {
            target.Damage(damage, true);
            curDelay = 0.0f;
        }

        if (Time.timeSinceLevelLoad - startTime > activeTime)
        {
            if (!isDestroyed && !isDestroyStarted)
            {
                isCureing = true;
                isDestroyed = true;
                poison.SetActive(false);
                poisonEndEffect.SetActive(true);
            }
        }

        if (isCureing)
        {
            if (!poisonEndEffect.GetComponent<UISpriteAnimation>().isPlaying || !poisonEndEffect.GetComponent<UISpriteAnimation>().enabled)
            {
                Destroy(gameObject);
                // Destroy is deferred to the end of the frame, so the parent can still be read
                // here to clear isPoisoned.
                if (transform.parent != null && transform.parent.GetComponent<BaseEnemy>() != null)
                {
                    transform.parent.GetComponent<BaseEnemy>().isPoisoned = false;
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
    /// This acts only while the object is still parented to an enemy. It clears the enemy's flag
    /// and destroys the effect straight away.
    /// </summary>
    public void ForceCure()
    {
        if (transform.parent != null && transform.parent.GetComponent<BaseEnemy>() != null)
        {
            transform.parent.GetComponent<BaseEnemy>().isPoisoned = false;
            isDestroyed = true;
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Starts the detached ending; damage ticks keep reaching target until the child animation
    /// finishes and the object is destroyed.
    /// </summary>
    public void FreezeEnd()
    {
        anim.enabled = true;
        isDestroyStarted = true;
        transform.parent = null;
    }
}
