/*
 * Shows the animated credits popup. Open restarts the grid's TweenPosition, caches every UISprite
 * under the window and plays the panel's OptionsOpen animation; on the first open it also nudges
 * the Back button up one unit. WindowEvents calls MoveSprites each frame while the animation
 * plays. Back plays OptionsClose and closes the popup, while Close stops the grid's animation
 * before closing.
 */
using UnityEngine;

/// <summary>
/// Card credits window 
/// With animation
/// </summary>
public class WindowCredits : WindowMenu 
{
    /// <summary>
    /// Set in the constructor so that WindowEvents can reach this instance.
    /// </summary>
    public static WindowCredits runtime;
    /// <summary>
    /// Keeps the one-unit nudge of the Back button from adding up over repeated opens.
    /// </summary>
    bool wasMoved = false;

    /// <summary>
    /// just save an access
    /// </summary>
    GameObject window;
	Animation anim;
    UISprite[] sprites;

    public WindowCredits()
    {
        runtime = this;
    }

    public override void Open()
    {
        base.Open();
        window = controller.popupObject.gameObject;
        window.transform.FindChild("Root").FindChild("Draggable").FindChild("Grid").GetComponent<TweenPosition>().Reset();
        window.transform.FindChild("Root").FindChild("Draggable").FindChild("Grid").GetComponent<TweenPosition>().enabled = true;
        // Inactive children are included, so MoveSprites also shifts sprites that are currently
        // hidden.
        sprites = window.GetComponentsInChildren<UISprite>(true);
        anim = window.transform.FindChild("Root").FindChild("GameObject").FindChild("panel").animation;
        anim.Play("OptionsOpen");

        if (!wasMoved)
        {
            Debug.Log("Moved");
            window.transform.FindChild("Root").FindChild("GameObject").FindChild("panel").FindChild("Back").localPosition += Vector3.up;
            wasMoved = true;
        }
    }

    /// <summary>
    /// Move sprites for animmating
    /// </summary>
    /// <param name="delta"></param>
    public void MoveSprites(int delta)
    {
        foreach (UISprite sprite in sprites)
        {
            sprite.transform.localPosition += new Vector3(0, delta, 0);
        }
    }
    /// <summary>
    /// Close window by backc
    /// </summary>
	public void Close()
    {
      window.transform.FindChild("Root").FindChild("Draggable").FindChild("Grid").transform.animation.Stop();
        controller.ClosePopup(false);
    }

    protected override void Click(string btnName, BaseButton button)
    {
        switch (btnName)
        {
            case "Back_btn":
            case "BackCr_btn":
                anim.Play("OptionsClose");
                controller.ClosePopup(false);
                break;
        }
    }
}
