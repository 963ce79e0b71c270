/// <summary>
/// Handles the social panel's buttons; Continue closes the game window by opening
/// GameMenuWindows.Off.
/// </summary>
public class WindowSocial : WindowMenu
{
	protected override void Click(string btnName, BaseButton button)
	{
		switch (btnName)
		{
			case "Continue_btn":
				controller.OpenGameWindow(GameMenuWindows.Off);
				break;
			case "Email_btn":
				break;
			case "Fb_btn":
				break;
			case "Tw_btn":
				break;
		}
	}
}
