/*
 * Plants a mine that starts its own sprite animation when a mob touches it. Once the animation
 * stops, it activates the linked explosion and detonates it with the mine's damage.
 */
using UnityEngine;

public class Mine : BaseSW
{
    public BaseExplosion explosion;

    private bool isActive;
    private UISpriteAnimation anim;

    private void Start()
    {
        anim = GetComponent<UISpriteAnimation>();
        // A negative upgrade level falls back to the first damage entry.
        damage = UpgradeController.UpgradeStatus["Mine"] >= 0 ? UpgradeController.SWItem[(int)SuperWeapons.Mine].damage[UpgradeController.UpgradeStatus["Mine"]] : UpgradeController.SWItem[(int)SuperWeapons.Mine].damage[0];
        SoundController.SoundPlay("dinamitplant", false);
    }

    private void Update()
    {
        if (isActive)
        {
            if (!anim.isPlaying)
            {
                explosion.gameObject.SetActive(true);
                explosion.isSuperWeapon = true;
                explosion.Explode(damage);
                // Clearing isActive ends this detonation, so Explode runs once per trigger.
                isActive = false;
            }
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Mob" && !isActive)
        {
            isActive = true;
            anim.enabled = true;
        }
    }

    private void ChangeColor()
    {

    }
}
