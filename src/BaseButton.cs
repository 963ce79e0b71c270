using UnityEngine;

/// <summary>
/// A menu button. A click raises event_buttonClick with the object's current name, so windows tell
/// buttons apart by name, and renaming a button reroutes its clicks. A disabled button raises nothing.
/// </summary>
public class BaseButton : MonoBehaviour
{
	public delegate void ButtonClickHandler(string btnName, BaseButton button);
	public static event ButtonClickHandler event_buttonClick;

	public UISprite pictureSprite;
	public UILabel pictureLabel;
	public string enabledSpriteName;
	public string pressedSpriteName;
	/// <summary>
	/// The button grows a little while pressed.
	/// </summary>
	public bool isNeedScaling;

	/// <summary>
	/// Shows enabledSpriteName on the button's own sprite.
	/// </summary>
	public void ApplySprite()
	{
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null && !string.IsNullOrEmpty(enabledSpriteName))
		{
			sprite.spriteName = enabledSpriteName;
		}
	}

	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null && !string.IsNullOrEmpty(pressedSpriteName))
		{
			sprite.spriteName = isPressed ? pressedSpriteName : enabledSpriteName;
		}
		if (isNeedScaling)
		{
			transform.localScale *= isPressed ? 1.1f : 1 / 1.1f;
		}
	}

	void OnClick()
	{
		if (!enabled) return;
		SoundController.SoundPlay(SoundController.soundName.buttonclick);
		if (event_buttonClick != null)
		{
			event_buttonClick(name, this);
		}
	}
}
