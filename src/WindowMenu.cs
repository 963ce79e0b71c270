/*
 * Base class for menu windows: it holds MenuController.runtime, and its Open and Close add and
 * remove Click on BaseButton.event_buttonClick, so clicks reach a window only between those calls.
 */
using UnityEngine;

public class WindowMenu
{
    protected MenuController controller;
	
    public WindowMenu()
    {
        controller = MenuController.runtime;
    }

    public virtual void Open()
    {
    	BaseButton.event_buttonClick += Click;
    }

    public virtual void Close()
    {
        BaseButton.event_buttonClick -= Click;
    }
	
    protected virtual void Click(string btnName, BaseButton button)
    {
        Debug.Log(btnName);
    }
	
    public void Back()
    {
        Click("Back_btn", null);
    }
}
