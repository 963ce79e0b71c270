/*
 * Shows a general confirmation popup. Open stores the instance in the static runtime and caches
 * the title and text labels. SetText and SetWindowName set each label together with its
 * localization key. Any button click closes the popup, and only "btnOk" then calls the stored
 * func.
 */
using UnityEngine;

/// <summary>
/// Confirm window
/// </summary>
public class WindowConfirm : WindowMenu
{
    public static WindowConfirm runtime;
    public ConfirmFunc func;

	/// <summary>
	/// Just a delegate for mothod, that cimfirm window will execute
	/// </summary>
	public delegate void ConfirmFunc();

    // Label for name and text
	private UILabel winName, text;

	public override void Open()
	{
		base.Open();
		runtime = this;
		
        winName = GameObject.Find ("Confirm").transform.FindChild("par").FindChild("Root").FindChild("Win_name").GetComponent<UILabel> ();
        text    = GameObject.Find ("Confirm").transform.FindChild("par").FindChild("Root").FindChild("Text").GetComponent<UILabel> ();
	}

    public void SetText(string txt)
    {
        text.text = txt;
        // The text also serves as the localization key, so Localize may replace it with its
        // translation.
        text.GetComponent<UILocalize>().key = txt;
        text.GetComponent<UILocalize>().Localize();
    }

    public void SetWindowName(string name)
    {
        winName.text = name;
        winName.GetComponent<UILocalize>().key = name;
        winName.GetComponent<UILocalize>().Localize();
    }

	protected override void Click (string btnName, BaseButton button) 
    {
        controller.ClosePopup(false);
		// func is not cleared after running, so it stays set for later confirms until a caller
		// replaces it.
		if (btnName == "btnOk" && func != null)
		{
			func();
		}
	}
}
