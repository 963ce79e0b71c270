/*
 * Passes named calls on window objects on to the static runtime instances of the options, shop,
 * credits and not-enough-stars windows. Requests to hide options or credits are only flagged here
 * and carried out in the next Update. While this object's animation plays, Update moves the
 * matching window's sprites by +1 and -1 on alternate frames.
 */
using UnityEngine;

/// <summary>
/// Some events for object to close window by backc
/// It is bad way, but unavailable to consider better one
/// </summary>
public class WindowEvents : MonoBehaviour
{
    bool shouldHideOptions = false,
         shouldHideCredits = false;

    /// <summary>
    /// Switches between 1 and -1, so each pair of MoveSprites calls cancels out: +1, then -1.
    /// </summary>
    int curDelta = 1;

    void HideOptions()
    {
        
        // The name of this object's grandparent tells which window it belongs to.
        if(transform.parent.parent.name == "Credits")
        {
            shouldHideCredits = true;
        }
        else if (transform.parent.parent.name == "Options")
        {
            shouldHideOptions = true;
        }
    }
    void OpenedOptions()
    {
        WindowOptions.runtime.MoveSprites(curDelta);
        curDelta *= -1;
    }
    void HideShop()
    {
        WindowShop.runtime.Close();
    }
    void HideCredits()
    {
        shouldHideCredits = true;
    }

    void HideNotEnough()
    {
        WindowNotEnoughStars.runtime.Close();
    }

    void Update()
    {
        if (shouldHideOptions)
        {
            WindowOptions.runtime.Close();
            shouldHideOptions = false;
        }
        if (shouldHideCredits)
        {
            WindowCredits.runtime.Close();
            shouldHideCredits = false;
        }
        if (animation != null && animation.isPlaying)
        {
            if (transform.parent.parent.name == "Options")
            {
                WindowOptions.runtime.MoveSprites(curDelta);
            }
            else if (transform.parent.parent.name == "Credits")
            {
                WindowCredits.runtime.MoveSprites(curDelta);
            }
            curDelta *= -1;
        }
    }
}
