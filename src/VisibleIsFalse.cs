using UnityEngine;

/// <summary>
/// Скрытие рендерера объекта при запуске
/// </summary>
public class VisibleIsFalse : BaseObject
{    
    void Awake()
    {
        // Hidden in Awake, before the first frame is rendered.
        transform.renderer.enabled = false;        
    }	
}
