/*
 * Shows the name of a newly earned achievement. Open finds the label under NewAch, and SetAchName,
 * which needs Open to have run first, sets both its text and its localisation key.
 */
using UnityEngine;

public class WindowNewAchivments : WindowMenu
{

    UILabel achName;

    public WindowNewAchivments() : base(){}

    public override void Open()
    {
		achName = GameObject.Find("NewAch").transform.FindChild("Root").FindChild("TweenObject").FindChild("AchName").GetComponent<UILabel>();
    }

	public void SetAchName(string ach)
	{
		achName.text = ach;
		achName.GetComponent<UILocalize>().key = ach;
		achName.GetComponent<UILocalize>().Localize();

    }
}
