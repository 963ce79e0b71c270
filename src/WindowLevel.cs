/*
 * Lists every level in the editor with its wave and mob counts and lets the user add, open, delete
 * and save levels. Rows and levels share one order: row n is level n-1, and itemIndex tells
 * Additionally which level the next row shows.
 */
using UnityEngine;

public class WindowLevel : WindowScroll
{
    int i;

    public override void Open()
    {
        base.Open();
        // Reset before building so Additionally starts at level 0.
        itemIndex = 0;
        for (i = 0; i < GlobalDataKeeper.levels.Count; i++)
        {
            Add("ItemLevel");
        }
    }

    protected override void Click(string btnName, BaseButton button)
    {
        switch (btnName)
        {
            case "Add_btn":

                // SpawnController is a component, so a temporary GameObject hosts it while it is
                // created.
                GameObject host = new GameObject("temp");
                GlobalDataKeeper.levels.Add(host.AddComponent<SpawnController>());
                Object.Destroy(host);
                Add("ItemLevel");
                break;
            case "Back_btn":
                controller.OpenEditorWindow(EditorMenuWindow.Main);
                break;
            case "Edit_btn":
                // Row names are 1-based and zero-padded, e.g. "003" opens level index 2.
                WindowWave.number = int.Parse(button.transform.parent.name) - 1;
                controller.OpenEditorWindow(EditorMenuWindow.Wave);
                break;
            case "Delete_btn":
                // The row leaves the grid first so ReSorted renumbers only the remaining rows.
                button.transform.parent.parent = null;
                int index = int.Parse(button.transform.parent.name) - 1;
                GlobalDataKeeper.levels.RemoveAt(index);
                ReSorted(index);
                Object.Destroy(button.transform.parent.gameObject);
                itemIndex--;
                break;
            case "Save_btn":
                //	Конвертируем информацию в Xml файл
                SaveToXML.SaveXML();
                break;
        }
    }

    protected override void Additionally(Transform item, bool isAdd = false)
    {
        item.Find("DelayNumber").GetComponent<UILabel>().text = "---";
        item.Find("WaveNumber").GetComponent<UILabel>().text = GlobalDataKeeper.levels[itemIndex].waves.Count.ToString();
        int mobCount = 0;
        // Totals quantity over all packs of all waves; e.g. packs of 5, 3 and 2 give 10.
        for (int i = 0; i < GlobalDataKeeper.levels[itemIndex].waves.Count; i++)
        {
            for (int j = 0; j < GlobalDataKeeper.levels[itemIndex].waves[i].packs.Count; j++)
            {
                mobCount += GlobalDataKeeper.levels[itemIndex].waves[i].packs[j].quantity;
            }
        }
        item.Find("MobNumber").GetComponent<UILabel>().text = mobCount.ToString();
        itemIndex++;
    }
}
