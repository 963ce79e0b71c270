using UnityEngine;

/// <summary>
/// Multiplies scale and position by the screen factors, on this node when it has no children, or
/// else on each child.
/// </summary>
public class UIRootScale : MonoBehaviour {
    Transform item;
    Transform item2;
	// Use this for initialization
	void Start () {
        if (transform.childCount == 0)
        {
            transform.localScale = new Vector3(transform.localScale.x * MenuController.ScaleX, transform.localScale.y * MenuController.ScaleY, transform.localScale.z);
        }
        else
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                item = transform.GetChild(i);
                // Draggable panels are not scaled as a whole; their direct children are scaled
                // instead so clipping stays in panel space.
                if (item.GetComponent<UIDraggablePanel>() == null)
                {
                    item.transform.localScale = new Vector3(item.transform.localScale.x * MenuController.ScaleX, item.transform.localScale.y * MenuController.ScaleY, item.transform.localScale.z);
                    item.transform.localPosition = new Vector3(item.transform.localPosition.x * MenuController.ScaleX, item.transform.localPosition.y * MenuController.ScaleY, item.transform.localPosition.z);
                }
                else
                {
                    UIPanel panel = item.GetComponent<UIPanel>();
                    for (int yy = 0; yy < item.childCount; yy++)
                    {
                        item2 = item.GetChild(yy);
                        item2.transform.localScale = new Vector3(item2.transform.localScale.x * MenuController.ScaleX, item2.transform.localScale.y * MenuController.ScaleY, item2.transform.localScale.z);
                        item2.transform.localPosition = new Vector3(item2.transform.localPosition.x * MenuController.ScaleX, item2.transform.localPosition.y * MenuController.ScaleY, item2.transform.localPosition.z);
                    }
                }
            }
        }
	}
}
