/*
 * Stretches UI by MenuController.ScaleX and ScaleY on Start. A childless object scales itself.
 * Otherwise each child has its scale and position multiplied.
 */
using UnityEngine;

public class UIRootScale : MonoBehaviour {
    Transform child;
    Transform grandchild;
	// Use this for initialization
	void Start () {
        // Only a childless object scales itself; an object with children keeps its own scale.
        if (transform.childCount == 0)
        {
            transform.localScale = new Vector3(transform.localScale.x * MenuController.ScaleX, transform.localScale.y * MenuController.ScaleY, transform.localScale.z);
        }
        else
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                child = transform.GetChild(i);
                // Example: with ScaleX 1.5, a child at x 100 with scale 1 moves to x 150 with
                // scale 1.5.
                if (child.GetComponent<UIDraggablePanel>() == null)
                {
                    child.localScale = new Vector3(child.localScale.x * MenuController.ScaleX, child.localScale.y * MenuController.ScaleY, child.localScale.z);
                    child.localPosition = new Vector3(child.localPosition.x * MenuController.ScaleX, child.localPosition.y * MenuController.ScaleY, child.localPosition.z);
                }
                else
                {
                    UIPanel panel = child.GetComponent<UIPanel>();
                    // A child with a UIDraggablePanel keeps its own transform; its direct children
                    // are scaled and moved instead, one level deep.
                    for (int j = 0; j < child.childCount; j++)
                    {
                        grandchild = child.GetChild(j);
                        grandchild.localScale = new Vector3(grandchild.localScale.x * MenuController.ScaleX, grandchild.localScale.y * MenuController.ScaleY, grandchild.localScale.z);
                        grandchild.localPosition = new Vector3(grandchild.localPosition.x * MenuController.ScaleX, grandchild.localPosition.y * MenuController.ScaleY, grandchild.localPosition.z);
                    }
                }
            }
        }
	}
}
