/*
 * Runs a storm cloud that strikes mobs entering its trigger, up to strikeNumber times. Each strike
 * records the mob, replays the lightning and cloud animations, and disables the collider for
 * deltaTimeShoot seconds. Damage is applied once per strike, when the lightning sprite reaches the
 * Lightning_3 frame. Update fades the cloud in from alpha 0.4. After the last strike it fades the
 * cloud back out by counting curFrame down, then destroys the object.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Lightning : BaseObject
{
    public int strikeNumber = 5;
    public float deltaTimeShoot = 0.5f;
    public float damage;
    public UISprite cloudSprite;
    public UISprite lightningSprite;

    private int curFrame;
    private bool isForward;
    private bool isBackward;
    private bool isAnimPlaying;
    private bool isDamage;
    private float curTime;
    private bool wasShoot;
    private List<BaseEnemy> enemies;

    private void Start()
    {
        enemies = new List<BaseEnemy>();
        curFrame = 0;
        isForward = true;
        isBackward = false;
        isAnimPlaying = false;
        isDamage = false;
        cloudSprite.alpha = 0.4f;
        // Damage per hit comes from the Lightning row of the upgrade table, at the current upgrade
        // level.
        damage = UpgradeController.SWItem[(int)SuperWeapons.Lightning].damage[UpgradeController.UpgradeStatus["Lightning"]];
    }

    private void OnTriggerEnter(Collider other)
    {
        // wasShoot acts as the cooldown guard, and mobs whose name contains Death are skipped.
        if (other.tag == "Mob" && !other.name.Contains("Death") && !wasShoot)
        {
            enemies.Add(other.GetComponent<BaseEnemy>());
            --strikeNumber;
            curTime = deltaTimeShoot;
            wasShoot = true;
            isDamage = false;
            lightningSprite.gameObject.SetActive(true);
            lightningSprite.GetComponent<UISpriteAnimation>().Reset();
            lightningSprite.GetComponent<UISpriteAnimation>().enabled = true;
            isAnimPlaying = true;
            cloudSprite.GetComponent<UISpriteAnimation>().Reset();
            cloudSprite.GetComponent<UISpriteAnimation>().enabled = true;
            SoundController.SoundPlay("Lightning1", false);
            collider.enabled = false;

            // With the default of 5, the fifth strike starts the fade-out.
            if( strikeNumber == 0)
            {
                isBackward = true;
            }
        }
    }
	
	private void Update ()
    {
        if (isForward)
        {
            // Cloud alpha climbs 0.1 per frame from 0.4 and reaches 1.0 at curFrame 6. curFrame is
            // left at that value so the fade-out can count back down from it.
            cloudSprite.alpha = 0.4f + curFrame * 0.1f;
            if (cloudSprite.alpha == 1.0f)
            {
                isForward = false;
                return;
            }
            else
                ++curFrame;
        }
        if (isAnimPlaying)
        {
            // isDamage limits damage to one call per strike, even though the sprite name stays
            // Lightning_3 across several Updates.
            if (lightningSprite.GetComponent<UISprite>().spriteName == "Lightning_3" && !isDamage)
            {
                isDamage = true;
                Damage();
            }
        }
        if (isAnimPlaying)
        {
            if (!lightningSprite.GetComponent<UISpriteAnimation>().enabled || !lightningSprite.GetComponent<UISpriteAnimation>().isPlaying)
            {
                lightningSprite.gameObject.SetActive(false);
            }
        }

        if (wasShoot)
        {
            curTime -= Time.deltaTime;
            if (curTime <= 0.0f)
            {
                wasShoot = false;
                collider.enabled = true;
            }
        }
        // Returning on the frame the cloud animation ends skips the fade-out step for that frame.
        if (isAnimPlaying)
        {
            if (!cloudSprite.GetComponent<UISpriteAnimation>().enabled || !cloudSprite.GetComponent<UISpriteAnimation>().isPlaying)
            {
                isAnimPlaying = false;
                return;
            }
        }
        if (isBackward)
        {
            cloudSprite.alpha = 0.4f + curFrame * 0.1f;
            // At curFrame 0 the alpha is back at 0.4, and the object is removed at the end of this
            // frame.
            if (curFrame == 0)
            {
                Destroy(gameObject);
            }
            --curFrame;
        }
	}

    private void Damage()
    {
        // Every mob recorded since the last damage call is hit, and the list is then cleared so
        // the next strike does not hit them again.
        foreach (var item in enemies)
        {
            item.Damage(damage, true);
        }
        enemies.Clear();
        collider.enabled = false;
    }
}
