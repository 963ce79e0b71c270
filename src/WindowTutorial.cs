/*
 * Shows a tutorial popup. CloseWindow advances the tutorial progress, closes the info window and
 * sets time back to normal speed, once per opening.
 */
using UnityEngine;

public class WindowTutorial : WindowMenu
{
    public static WindowTutorial runtime;

    private bool isClosed = false;

    public override void Open()
    {
        base.Open();
        runtime = this;
        isClosed = false;
    }

    public void CloseWindow()
    {
        // Prevents a second close, which would advance TutorialProgress twice.
        if (isClosed)
            return;
        GlobalDataKeeper.TutorialProgress++;
		controller.CloseInfo(false);
        Time.timeScale = 1.0f;
        isClosed = true;
    }

    protected override void Click(string btnName, BaseButton button)
    {
        switch (btnName)
        {
            case "Close_btn":
                CloseWindow();
                break;
        }
    }
}
