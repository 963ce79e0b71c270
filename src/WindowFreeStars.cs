/*
 * Free-stars window: Back reopens controller.previous, and any other button name is only logged.
 */
using UnityEngine;


public class WindowFreeStars : WindowMenu
{
    protected override void Click(string btnName, BaseButton button)
    {
        switch (btnName)
        {
            case "Back_btn":
                controller.Open(controller.previous, false, false);
                break;
            default:
                Debug.Log(btnName);
                break;      
        }
    }
}
