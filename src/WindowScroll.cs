/*
 * Base for editor list windows: it finds the grid, adds numbered rows from menu prefabs and
 * renumbers them after a delete. Each row's name is its 1-based position padded to three digits,
 * which subclasses parse back into a data index, and Additionally lets a subclass fill a new row.
 */
using UnityEngine;

public class WindowScroll : WindowMenu
{
    protected int itemIndex;
    protected UIGrid _grid;
    
    public override void Open()
    {
        base.Open();
        _grid = controller.editorObject.Find("DragBox").Find("Grid").GetComponent<UIGrid>();
    }

    protected void Add(string name, bool isButtoned = false)
    {
        GameObject obj = Object.Instantiate(Resources.Load("Prefabs/Menu/" + name)) as GameObject;
        obj.transform.parent = _grid.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        _grid.repositionNow = true;
        // Порядковый номер + "кол-во цифр"
        obj.name = _grid.transform.childCount.ToString();
        obj.transform.Find("Number").GetComponent<UILabel>().text = obj.name;
        if (obj.name.Length == 1) obj.name = "00" + obj.name;
        if (obj.name.Length == 2) obj.name = "0" + obj.name;
        Additionally(obj.transform, isButtoned);
    }

    protected void ReSorted(int index)
    {
        _grid.repositionNow = true;
        Transform grid = _grid.transform;
        int newIndex = 0;
        // Numbers rows 1 to n in current child order.
        for (int i = 0; i < grid.childCount; i++)
        {
            Transform row = grid.GetChild(i);
            newIndex++;
            row.name = newIndex.ToString();
            row.Find("Number").GetComponent<UILabel>().text = row.name;
            // Порядковый номер + "кол-во цифр"
            if (row.name.Length == 1) row.name = "00" + row.name;
            if (row.name.Length == 2) row.name = "0" + row.name;
        }
    }

    protected virtual void Additionally(Transform item, bool isAdd = false) { }
}
