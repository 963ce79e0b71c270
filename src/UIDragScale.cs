/*
 * Cancels the scale this transform inherits and moves it onto the first child. Own scale becomes 1
 * divided by the product of the counted ancestors' scales. The first child is multiplied by the
 * full product, and its TweenPosition endpoints are scaled the same way if it has one. The object
 * must have at least one child.
 */
using UnityEngine;

public class UIDragScale : MonoBehaviour
{
	
	// Use this for initialization
	void Start () {
        //parent scale shits
        float xCoef = transform.localScale.x;
        float yCoef = transform.localScale.y;
        Transform curParent = transform.parent;
        while (curParent != null)
        {
            // An ancestor whose x scale is at most 0.1 is skipped entirely, and its y scale is
            // skipped with it.
            if (curParent.localScale.x > 0.1f)
            {
                xCoef *= curParent.localScale.x;
                yCoef *= curParent.localScale.y;
            }
            curParent = curParent.parent;
        }
        // Example: own scale 1 under one parent of 2 gives xCoef 2, so this becomes 0.5 and the
        // child and its tween endpoints are doubled.
        transform.localScale = new Vector3(transform.localScale.x / xCoef, transform.localScale.y / yCoef, 1f);
        transform.GetChild(0).localScale = new Vector3(transform.GetChild(0).localScale.x * xCoef, transform.GetChild(0).localScale.y * yCoef, 1f);
        if (transform.GetChild(0).GetComponent<TweenPosition>() != null) {
            Vector3 tp = transform.GetChild(0).GetComponent<TweenPosition>().from;
            tp.x *= xCoef;
            tp.y *= yCoef;
            transform.GetChild(0).GetComponent<TweenPosition>().from = tp;
            tp = transform.GetChild(0).GetComponent<TweenPosition>().to;
            tp.x *= xCoef;
            tp.y *= yCoef;
            transform.GetChild(0).GetComponent<TweenPosition>().to = tp;
        }
	}
}
