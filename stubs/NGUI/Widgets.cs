// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UIFilledSprite) and its UIFont asset.
// Nothing is drawn: a widget keeps what it shows (text, sprite name, colour) for the host to print.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] Color mColor = Color.white;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] UIFont mFont;
	[SerializeField] int mLineWidth;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public UIFont font
	{
		get { return mFont; }
		set { mFont = value; }
	}

	public int lineWidth
	{
		get { return mLineWidth; }
		set { mLineWidth = value; }
	}
}

public class UISprite : UIWidget
{
	[SerializeField] string mSpriteName = "";

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}
}

public class UIFilledSprite : UISprite
{
	[SerializeField] float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

/// <summary>
/// A font asset; only its name tells fonts apart here.
/// </summary>
public class UIFont : Object
{
}
