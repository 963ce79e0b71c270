using UnityEngine;

/// <summary>
/// Окно, следующее за объектом по горизонтали
/// </summary>
public class WindowFollowObject : BaseObject
{
    public Transform obj;
    public Camera objCamera;

    // Update is called once per frame
    void Update()
    {
        if (transform != null && objCamera != null)
        {
            // Only x follows the object; subtracting half the screen width makes it relative to
            // screen center.
            transform.localPosition = new Vector3(objCamera.WorldToScreenPoint(obj.position).x - Screen.width / 2, transform.localPosition.y, transform.localPosition.z);
        }
    }
}
