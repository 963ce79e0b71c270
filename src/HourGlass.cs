/*
 * Loops an hourglass icon. It fades the icon in over ten frames at 0.1 alpha per frame and plays
 * its animation. When the animation stops, it fades the icon back out, then rewinds the Hourclock
 * clip and resets the rotation so the cycle starts again.
 */
using UnityEngine;

public class HourGlass : BaseObject
{
    public UISprite hourGlass;

    private bool isAlphaPlayed;
    private bool isAlphaBack;
    private int frameCount;

	private void Start ()
    {
        isAlphaPlayed = false;
        isAlphaBack = false;
        frameCount = 0;
        hourGlass.alpha = 0.0f;
	}
	
	private void Update ()
    {
        if (!isAlphaPlayed)
        {
            ++frameCount;
            hourGlass.alpha = frameCount * 0.1f;
            if (hourGlass.alpha == 1.0f)
            {
                isAlphaPlayed = true;
                hourGlass.animation.Play();
            }
        }
        // isAlphaBack stays set throughout the fade-out because the animation is no longer
        // playing. Both flags clear only when frameCount returns to 0.
        if (isAlphaPlayed)
        {
            if (!hourGlass.animation.isPlaying)
            {
                isAlphaBack = true;
            }
        }
        if (isAlphaBack)
        {
            --frameCount;
            hourGlass.alpha = frameCount * 0.1f;
            if (hourGlass.alpha == 0.0f)
            {
                isAlphaBack = false;
                isAlphaPlayed = false;
                hourGlass.animation["Hourclock"].time = 0;
                hourGlass.transform.localRotation = Quaternion.Euler(0, 0, 0);
            }
        }
	}
}
