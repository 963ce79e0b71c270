// Stand-in for NGUI's UICamera: turns the first touch into OnPress, OnDrag and OnClick messages for the
// UI object whose collider is under the finger (the nearest one that shows inside its clipped panels),
// and makes one unit of the UI one screen pixel.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public int eventReceiverMask = 1 << 5;
	/// <summary>A press that moves further than this in pixels is a drag, not a click.</summary>
	public float clickThreshold = 10f;

	GameObject pressed;
	Vector2 pressedAt;
	bool isDrag;

	void Awake()
	{
		camera.orthographic = true;
		camera.orthographicSize = Screen.height / 2f;
	}

	void Update()
	{
		if (Input.touchCount == 0) return;
		Touch touch = Input.GetTouch(0);
		if (touch.phase == TouchPhase.Began)
		{
			pressed = Hovered(touch.position);
			pressedAt = touch.position;
			isDrag = false;
			if (pressed != null) pressed.SendMessage("OnPress", true);
		}
		else if (pressed == null) return;
		else if (touch.phase == TouchPhase.Moved)
		{
			if ((touch.position - pressedAt).magnitude > clickThreshold) isDrag = true;
			pressed.SendMessage("OnDrag", touch.deltaPosition);
		}
		else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
		{
			GameObject released = pressed;
			pressed = null;
			released.SendMessage("OnPress", false);
			if (!isDrag && Hovered(touch.position) == released) released.SendMessage("OnClick");
		}
	}

	/// <summary>The object a finger at this screen point reaches, or null.</summary>
	public GameObject Hovered(Vector2 position)
	{
		if (position.x < 0 || position.y < 0 || position.x >= Screen.width || position.y >= Screen.height) return null;
		RaycastHit[] hits = Physics.RaycastAll(camera.ScreenPointToRay(position), float.PositiveInfinity, eventReceiverMask);
		foreach (RaycastHit hit in hits)
		{
			if (UIPanel.IsVisible(hit.collider.transform, hit.point)) return hit.collider.gameObject;
		}
		return null;
	}
}
