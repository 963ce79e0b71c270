/*
 * Edits the push force and global gravity used in play, showing gravity as a positive number, and
 * copies both into SaveToXML's fields so Save writes them.
 */
using UnityEngine;

public class WindowPhysics : WindowMenu
{
    UILabel _force;
    UILabel _gravity;

    public override void Open()
    {
        base.Open();
        _force = controller.editorObject.Find("Labels").FindChild("Force").FindChild("Value").GetComponent<UILabel>();
        _gravity = controller.editorObject.Find("Labels").FindChild("Gravitation").FindChild("Value").GetComponent<UILabel>();

         _force.text = GlobalDataKeeper.force.ToString();
         // Shown as a positive value; e.g. a gravity y of -9.81 displays 9.81.
         _gravity.text = (- Physics.gravity.y).ToString();
    }

    protected override void Click(string btnName, BaseButton button)
    {
        switch (btnName)
        {
            case "ForceMinus_btn":
                ChangeForce(-1);
                break;
            case "ForcePlus_btn":
                ChangeForce(1);
                break;
            case "GravityMinus_btn":
                // Gravity buttons pass the opposite sign because the shown value is negated: Plus
                // makes y more negative, e.g. -9.81 to -10.81, shown as 10.81.
                ChangeGravity(1);
                break;
            case "GravityPlus_btn":
                ChangeGravity(-1);
                break;
            case "Back_btn":
                controller.OpenEditorWindow(EditorMenuWindow.Main);
                break;
            case "Save_btn":
                //	Конвертируем информацию в Xml файл
                SaveToXML.SaveXML();
                break;
        }
    }

    void ChangeGravity(int delta)
    {
        // Changes Physics.gravity for the whole scene at once.
        Physics.gravity += new Vector3(0, delta, 0);
        _gravity.text = (-Physics.gravity.y).ToString();
        SaveToXML.gravitation = Physics.gravity.y;
    }

    void ChangeForce(int delta)
    { 
        GlobalDataKeeper.force += delta;
        _force.text = GlobalDataKeeper.force.ToString();
        SaveToXML.force = GlobalDataKeeper.force;
    }

}
