/*
 * On Start, rescales the y and w values of this UIPanel's clip range by ScaleX/ScaleY and leaves x
 * and z unchanged.
 */
using UnityEngine;

public class UIClippingScale : MonoBehaviour {
    public bool isNeedScale = false;
    public float scaleFactor;
    Transform item2;
    // Use this for initialization
    void Start() {
        UIPanel panel = transform.GetComponent<UIPanel>();
        panel.clipRange = new Vector4(panel.clipRange.x, panel.clipRange.y / MenuController.ScaleY * MenuController.ScaleX, panel.clipRange.z, panel.clipRange.w / MenuController.ScaleY * MenuController.ScaleX);
    }
}
