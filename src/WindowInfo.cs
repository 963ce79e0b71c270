/*
 * Drives a generic info popup. Open caches the title and body labels, so it must run before
 * SetText or SetWindowName. Each setter writes a string to its label, makes it the UILocalize key
 * and localizes. OK runs func if one is set, otherwise closes the menus.
 */
using System;
using UnityEngine;

public class WindowInfo : WindowMenu {

    public  static WindowInfo runtime;
    public delegate void ConfirmFunc();
    /// <summary>
    /// Open does not clear this, so a callback stays set until a caller replaces it.
    /// </summary>
    public ConfirmFunc func;
    private UILabel winName;
    private UILabel text;

    public override void Open()
    {
        base.Open();

        runtime = this;
        winName = GameObject.Find("Info").transform.Find("Root").FindChild("Win_name").GetComponent<UILabel>();
        text = GameObject.Find("Info").transform.Find("Root").FindChild("Text").GetComponent<UILabel>();
    }

    public void SetText(String txt)
    {
       text.text = txt;
       text.GetComponent<UILocalize>().key = txt;
       text.GetComponent<UILocalize>().Localize();
    }

    public void SetWindowName(String name)
    {
        winName.text = name;
        winName.GetComponent<UILocalize>().key = name;
        winName.GetComponent<UILocalize>().Localize();
    }


    protected override void Click(string btnName, BaseButton button)
    {
        if (btnName == "btnOk")
        {
            if (func == null)
                controller.Open(MenuWindows.Off, true, false);
            else
                func();
        }
    }
}
