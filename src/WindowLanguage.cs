/*
 * Picks the language: the active language's button is disabled to mark it. Choosing another
 * re-enables the old one and stores the choice in GlobalDataKeeper.language, defaulting to "En"
 * when none is saved. Any tap returns to the main menu.
 */
using UnityEngine;

public class WindowLanguage : WindowMenu
{
    private string _currentLanguage;

    public override void Open()
    {
        base.Open();

        Change(GlobalDataKeeper.language == null ? "En" : GlobalDataKeeper.language);
    }

    protected override void Click(string btnName, BaseButton button)
    {
        if (btnName != "Background_btn")
        {
            Change(btnName);
        }
        
        controller.Open(MenuWindows.Main, false, false);
    }

    private void Change(string language)
    {
        // Button names must equal language codes, since the code is the child name looked up.
        controller.currentObject.Find("Buttons").FindChild(language).GetComponent<BaseButton>().enabled = false;

        if (_currentLanguage != null && _currentLanguage != language)
        {
            controller.currentObject.Find("Buttons").FindChild(_currentLanguage).GetComponent<BaseButton>().enabled = true;
        }

        _currentLanguage = GlobalDataKeeper.language = language;
    }
}
