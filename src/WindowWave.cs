/*
 * Lists the waves of level number with each wave's camera direction, delay and pack count. Edit
 * opens the pack list for a wave, and Game sets up WindowEditorGame to play this level from its
 * first wave after the difficulty popup. Rows follow the wave order, and a change to any direction
 * popup rewrites the direction of every wave from its row.
 */
using UnityEngine;
using System.Linq;

public class WindowWave : WindowScroll
{
    /// <summary>
    /// Index of the level being edited, set by the level list.
    /// </summary>
    public static int number;

    public override void Open()
    {
        base.Open();
        controller.editorObject.Find("Number").Find("Value").GetComponent<UILabel>().text = (number + 1).ToString();
        itemIndex = 0;
        for (int i = 0; i < GlobalDataKeeper.levels[number].waves.Count; i++)
        {
            Add("ItemWave");
        }
    }

    protected override void Click(string btnName, BaseButton button)
    {
        switch (btnName)
        {
            case "Add_btn":
                GlobalDataKeeper.levels[number].waves.Add(new SpawnController.Wave());
                Add("ItemWave");
                break;
            case "Back_btn":
                controller.OpenEditorWindow(EditorMenuWindow.Level);
                break;
            case "Edit_btn":
                // The pack window's play button reuses this level index.
                WindowEditorGame.level = number;
                WindowPack.number = int.Parse(button.transform.parent.name) - 1;
                controller.OpenEditorWindow(EditorMenuWindow.Pack);
                break;
            case "Game_btn":
                WindowEditorGame.level = number;
                // currentLevel is 1-based, unlike the level index.
                GlobalDataKeeper.currentLevel = number + 1;
                WindowEditorGame.wave = 0;
                WindowEditorGame.previous = EditorMenuWindow.Wave;
                GlobalDataKeeper.isEditorMode = true;
                WindowComplexity.isFromGame = false;

                controller.OpenEditorWindow(EditorMenuWindow.Off);
                controller.OpenMenu(WindowType.Popup, (int)MainMenuWindows.Complexity, false);
                Debug.Log("Wave");

                break;

            case "Delete_btn":
                button.transform.parent.parent = null;
                // Row names are 1-based and zero-padded, e.g. "002" removes wave index 1; the row
                // is detached first so ReSorted skips it.
                int index = int.Parse(button.transform.parent.name) - 1;
                GlobalDataKeeper.levels[number].waves.RemoveAt(index);
                ReSorted(index);
                Object.Destroy(button.transform.parent.gameObject);
                itemIndex--;
                break;
        }
    }

    protected override void Additionally(Transform item, bool isAdd = false)
    {
        UIPopupList scroll = item.Find("CameraDirection").GetComponent<UIPopupList>();
        scroll.items = System.Enum.GetNames(typeof(CameraDirection)).ToList();
        scroll.onSelectionChange = ChangeDirection;

        scroll.selection = GlobalDataKeeper.levels[number].waves[itemIndex].direction.ToString();
        item.Find("DelayNumber").GetComponent<UILabel>().text = GlobalDataKeeper.levels[number].waves[itemIndex].delay.ToString();
        item.Find("PackNumber").GetComponent<UILabel>().text = GlobalDataKeeper.levels[number].waves[itemIndex].packs.Count.ToString();
        // Advances to the next wave, so rows must be added in wave order.
        itemIndex++;
    }

    void ChangeDirection(string item)
    {
        for (int i = 0; i < itemIndex; i++)
        {
            CameraDirection dir = (CameraDirection)System.Enum.Parse(typeof(CameraDirection), _grid.transform.GetChild(i).Find("CameraDirection").GetComponent<UIPopupList>().selection);
            GlobalDataKeeper.levels[number].waves[i].direction = dir;
            // Center waves keep each pack's own direction.
            if (dir == CameraDirection.Center)
                continue;
            for (int j = 0; j < GlobalDataKeeper.levels[number].waves[i].packs.Count; j++)
            {
                SpawnController.Pack pack = GlobalDataKeeper.levels[number].waves[i].packs[j];
                // Left or Right waves force every pack to the opposite side, e.g. Left sets all
                // packs to Right, matching the locked popups in the pack list.
                pack.direction = dir == CameraDirection.Left ? MobDirection.Right : MobDirection.Left;
            }
        }
    }
}
