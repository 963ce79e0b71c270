/*
 * Heals the object named Tower by 30 points spread evenly over 210 frames, about 0.143 per frame,
 * by passing the amount as negative damage. It then stops the Repair sound and destroys itself.
 */
using UnityEngine;

public class Repair : BaseObject
{
    private int frameCount;
    private int curFrame;
    private float frameHeal;
    private float healAmount;


	private void Start ()
    {
        frameCount = 210;
        healAmount = 30;
        curFrame = 0;
        if (frameCount == 0)
        {
            frameCount = 20;
            frameHeal = 100.0f;
        }
        else
        {
            frameHeal = healAmount / frameCount;
        }
	}
	
	private void Update ()
    {
        ++curFrame;
        // The tower is looked up by name on every frame.
        GameObject.Find("Tower").GetComponent<BaseTower>().Damage(-frameHeal);
        if (curFrame == frameCount)
        {
            SoundController.SoundStop("Repair");
            Destroy(gameObject);
        }
	}
}
