using UnityEngine;

/// <summary>
/// Масштабирование ширины строки надписи
/// </summary>
public class TextWidth : BaseObject
{
    // Use this for initialization
    void Start()
    {
        // A lineWidth of zero is skipped; only set widths are scaled.
        UILabel label = GetComponent<UILabel>();
        if(label != null)
        {
            if(label.lineWidth != 0)
            {
                // Scaled by ScaleX and truncated: a width of 300 at ScaleX 1.5 becomes 450.
                label.lineWidth = (int)(label.lineWidth * MenuController.ScaleX);
            }
        }
    }    
}
