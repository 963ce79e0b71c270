/*
 * Edits the packs of one wave: the wave's delay, and each pack's mob type, direction, delay and
 * amount. The wave is waves[number] of level WindowWave.number, and the row at grid position i
 * stands for packs[i], which ChangeMob and ChangeDirection rely on when they copy every row's
 * selection back. Edit remembers the scroll position and opens the pack editor; Game sets up
 * WindowEditorGame to start at this wave and opens the difficulty popup.
 */
using UnityEngine;
using System.Linq;

public class WindowPack : WindowScroll
{
    /// <summary>
    /// Index of the wave being edited within the current level.
    /// </summary>
    public static int number;

    UILabel _delay;

    public override void Open()
    {
        base.Open();
        // Shown 1-based, so wave index 0 appears as 1.
        controller.editorObject.Find("Number").Find("Value").GetComponent<UILabel>().text = (number + 1).ToString();
        controller.editorObject.Find("Number").Find("ValueLvl").GetComponent<UILabel>().text = (WindowWave.number + 1).ToString();
        _delay = controller.editorObject.Find("Delay").Find("Value").GetComponent<UILabel>();
        _delay.text = GlobalDataKeeper.levels[WindowWave.number].waves[number].delay.ToString();
        itemIndex = 0;
        for (int i = 0; i < GlobalDataKeeper.levels[WindowWave.number].waves[number].packs.Count; i++)
        {
            Add("ItemPack");
        }
        // Only true while returning from the pack editor, so the list scrolls back to where Edit
        // was pressed.
        if (GlobalDataKeeper.isFromPackEditor)
        {
            Vector3 pos = _grid.transform.position;
            pos.y = GlobalDataKeeper.tempPos;
            _grid.transform.position = pos;
        }
    }

    protected override void Click(string btnName, BaseButton button)
    {
        switch (btnName)
        {
            case "Add_btn":
                GlobalDataKeeper.levels[WindowWave.number].waves[number].packs.Add(new SpawnController.Pack());
                Add("ItemPack", true);
                break;
            case "Back_btn":
                controller.OpenEditorWindow(EditorMenuWindow.Wave);
                break;
            case "Minus_btn":
                GlobalDataKeeper.levels[WindowWave.number].waves[number].delay--;
                // Delay never goes below 0; e.g. 0 minus 1 is set back to 0.
                if (GlobalDataKeeper.levels[WindowWave.number].waves[number].delay < 0) GlobalDataKeeper.levels[WindowWave.number].waves[number].delay = 0;
                _delay.text = GlobalDataKeeper.levels[WindowWave.number].waves[number].delay.ToString();
                break;
            case "Plus_btn":
                GlobalDataKeeper.levels[WindowWave.number].waves[number].delay++;
                _delay.text = GlobalDataKeeper.levels[WindowWave.number].waves[number].delay.ToString();
                break;
            case "Edit_btn":
                WindowPackEditor.number = int.Parse(button.transform.parent.name) - 1;
                GlobalDataKeeper.tempPos = _grid.transform.position.y;
                controller.OpenEditorWindow(EditorMenuWindow.PackEditor);
                break;
            case "Game_btn":
                Debug.Log(number);
                WindowEditorGame.wave = number;
                GlobalDataKeeper.isEditorMode = true;
                // Losing in the play session returns here.
                WindowEditorGame.previous = EditorMenuWindow.Pack;
                WindowComplexity.isFromGame = false;
                controller.OpenEditorWindow(EditorMenuWindow.Off);
                controller.OpenMenu(WindowType.Popup, (int)MainMenuWindows.Complexity, false);
                Debug.Log("Pack");
                break;

            case "Delete_btn":
                // Detached before ReSorted so the removed row is not renumbered; the data index
                // comes from its 1-based name.
                button.transform.parent.parent = null;
                int index = int.Parse(button.transform.parent.name) - 1;

                Debug.Log(index);

                GlobalDataKeeper.levels[WindowWave.number].waves[number].packs.RemoveAt(index);
                ReSorted(index);
                Object.Destroy(button.transform.parent.gameObject);
                // Keeps itemIndex equal to the number of rows, which the change handlers loop
                // over.
                itemIndex--;
                break;
        }
    }

    protected override void Additionally(Transform item, bool isAdd = false)
    {
        UIPopupList scroll = item.Find("MobsList").GetComponent<UIPopupList>();
        scroll.items = System.Enum.GetNames(typeof(Mob)).ToList();
        scroll.onSelectionChange = ChangeMob;
        // Existing rows show their own pack; an added row, whose pack is last in the list, shows
        // the previous pack's type, or its own when it is the first.
        if (!isAdd)
        {
            scroll.selection = GlobalDataKeeper.levels[WindowWave.number].waves[number].packs[itemIndex].type.ToString();
        }
        else
        {
            Debug.Log("Add");
            scroll.selection = GlobalDataKeeper.levels[WindowWave.number].waves[number].packs[itemIndex > 0 ? itemIndex - 1 : itemIndex].type.ToString();
        }

        scroll = item.Find("Direction").GetComponent<UIPopupList>();
        scroll.items = System.Enum.GetNames(typeof(MobDirection)).ToList();
        scroll.onSelectionChange = ChangeDirection;
        // A wave directed Left locks every pack to Right and a wave directed Right locks them to
        // Left by disabling the popup's collider; only Center waves let each pack pick its side.
        switch (GlobalDataKeeper.levels[WindowWave.number].waves[number].direction)
        {
            case CameraDirection.Left:
                scroll.selection = MobDirection.Right.ToString();
                scroll.transform.collider.enabled = false;
                break;
            case CameraDirection.Right:
                scroll.selection = MobDirection.Left.ToString();
                scroll.transform.collider.enabled = false;
                break;
            case CameraDirection.Center:
                scroll.selection = GlobalDataKeeper.levels[WindowWave.number].waves[number].packs[itemIndex].direction.ToString();
                break;
        }
        item.Find("DelayNumber").GetComponent<UILabel>().text = GlobalDataKeeper.levels[WindowWave.number].waves[number].packs[itemIndex].delay.ToString();
        item.Find("AmountNumber").GetComponent<UILabel>().text = GlobalDataKeeper.levels[WindowWave.number].waves[number].packs[itemIndex].quantity.ToString();
        itemIndex++;
    }

    void ChangeMob(string item)
    {
        // Copies every row's selection, not just the changed one, so rows and packs must stay in
        // the same order.
        for (int i = 0; i < itemIndex; i++)
        {
            GlobalDataKeeper.levels[WindowWave.number].waves[number].packs[i].type = (Mob)System.Enum.Parse(typeof(Mob), _grid.transform.GetChild(i).Find("MobsList").GetComponent<UIPopupList>().selection);
        }
    }

    void ChangeDirection(string item)
    {
        for (int i = 0; i < itemIndex; i++)
        {
            GlobalDataKeeper.levels[WindowWave.number].waves[number].packs[i].direction = (MobDirection)System.Enum.Parse(typeof(MobDirection), _grid.transform.GetChild(i).Find("Direction").GetComponent<UIPopupList>().selection);
        }
    }
}
