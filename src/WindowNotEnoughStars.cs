/*
 * Popup shown when the player lacks stars. Open moves the popup to z = -600 and sorts the
 * TweenScale components on par/panel by tween group, then plays the forward one. BackNE_btn plays
 * the backward one, and the free and buy buttons have no action.
 */
using UnityEngine;

public class WindowNotEnoughStars : WindowMenu
{
    #region Fields
    public static WindowNotEnoughStars runtime;
    private TweenScale forward;
    private TweenScale backward;
    private GameObject window;
    #endregion

    #region Ctor
    public WindowNotEnoughStars()
        : base()
    {
        runtime = this;
    }
		
    public override void Open()
    {
        base.Open();

        window = controller.popupObject.gameObject;


        Vector3 position = window.transform.localPosition;
        position.z = -600;
        window.transform.localPosition = position;

        TweenScale[] tweens = window.transform.FindChild("par").FindChild("panel").GetComponents<TweenScale>();
        for (int i = 0; i < tweens.Length; i++)
        {
            // Group 0 is taken as the opening tween and any other group as the closing tween. With
            // more than two components, the last match of each kind wins.
            if (tweens[i].tweenGroup == 0)
            {
                forward = tweens[i];
            }
            else
            {
                backward = tweens[i];
            }
        }
        // Reset rewinds the tween, so it replays from its start every time the popup opens.
        forward.Reset();
        forward.enabled = true;
    }

    /// <summary>
    /// Declared without override, so it hides the base Close: a call through a WindowMenu reference
    /// still runs the base unsubscribe instead.
    /// </summary>
    public void Close()
    {
		controller.Open (MenuWindows.Off,true,false);
    }
    #endregion

	protected override void Click(string btnName, BaseButton button)
	{
		switch (btnName)
		{
				
		case "FreeStars_btn":
			break;
			
		case "BuyStars_btn":
			break;
		
		case "BackNE_btn":
			backward.Reset();
			backward.enabled = true;
			
			break;

		
		}
	}
}
