// Stand-in for NGUI's panels: UIPanel (clipping and alpha), UIGrid (stacks its children in a column),
// SpringPanel (glides a panel to a spot), UIDraggablePanel with this game's paging, and
// UIDragPanelContents, which passes presses and drags on a child to its draggable panel.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	/// <summary>Centre x, y and size z, w of the visible area, in the panel's own units.</summary>
	public Vector4 clipRange;
	[SerializeField] float mAlpha = 1f;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	/// <summary>Rebuilds the panel's draw calls; nothing is drawn here, so there is nothing to rebuild.</summary>
	public void Refresh() { }

	/// <summary>
	/// Whether a world point on t shows inside the clip area of every panel above t; a panel with no
	/// clip area shows everything.
	/// </summary>
	public static bool IsVisible(Transform t, Vector3 worldPos)
	{
		for (; t != null; t = t.parent)
		{
			UIPanel panel = t.GetComponent<UIPanel>();
			if (panel == null || panel.clipRange.z <= 0 || panel.clipRange.w <= 0) continue;
			Vector3 local = t.InverseTransformPoint(worldPos);
			if (Mathf.Abs(local.x - panel.clipRange.x) > panel.clipRange.z / 2 || Mathf.Abs(local.y - panel.clipRange.y) > panel.clipRange.w / 2) return false;
		}
		return true;
	}
}

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 200f;
	public bool sorted;
	public bool repositionNow;

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	/// <summary>Places the active children one under another, in name order when sorted.</summary>
	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf) children.Add(child);
		}
		if (sorted) children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		int row = 0;
		foreach (Transform child in children)
		{
			child.localPosition = new Vector3(0, -cellHeight * row++, child.localPosition.z);
		}
	}
}

/// <summary>
/// Glides the panel's local position to target; the clip area moves the other way so the same part
/// of the world stays in view while the contents slide.
/// </summary>
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel spring = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		spring.target = pos;
		spring.strength = strength;
		spring.enabled = true;
		return spring;
	}

	void Update()
	{
		float step = Mathf.Clamp01(strength * (Time.realtimeSinceStartup - lastTime));
		lastTime = Time.realtimeSinceStartup;
		Vector3 before = transform.localPosition;
		Vector3 after = (target - before).magnitude < 0.5f ? target : Vector3.Lerp(before, target, step);
		UIDraggablePanel.MoveTo(transform, after);
		if (after == target) enabled = false;
	}

	float lastTime;

	void OnEnable() { lastTime = Time.realtimeSinceStartup; }
}

/// <summary>
/// A horizontally dragged panel that rests on pages of pageWidth: dragging past a third of a page
/// and letting go turns to the next or previous page.
/// </summary>
public class UIDraggablePanel : MonoBehaviour
{
	public delegate void OnDragFinished();

	public float pageWidth = 1024f;
	public int pageCount = 1;
	/// <summary>The page to spring to, counted from 1.</summary>
	public int currentIndex = 1;
	/// <summary>The page shown, counted from 0.</summary>
	public int index;
	public OnDragFinished onDragFinished;

	float startX;
	bool pressed;

	public void Press(bool isPressed)
	{
		if (isPressed)
		{
			pressed = true;
			startX = transform.localPosition.x;
			return;
		}
		float dragged = pressed ? transform.localPosition.x - startX : 0f;
		pressed = false;
		int page = index;
		if (dragged < -pageWidth / 3) page++;
		else if (dragged > pageWidth / 3) page--;
		currentIndex = Mathf.Clamp(page, 0, pageCount - 1) + 1;
		SpringToCurrentIndex();
		if (onDragFinished != null) onDragFinished();
	}

	public void Drag(Vector2 delta)
	{
		if (!pressed) Press(true);
		MoveTo(transform, transform.localPosition + new Vector3(delta.x, 0, 0));
	}

	public void SpringToCurrentIndex()
	{
		index = Mathf.Clamp(currentIndex - 1, 0, pageCount - 1);
		Vector3 pos = transform.localPosition;
		SpringPanel.Begin(gameObject, new Vector3(-index * pageWidth, pos.y, pos.z), 13f);
	}

	internal static void MoveTo(Transform panel, Vector3 pos)
	{
		Vector3 delta = pos - panel.localPosition;
		panel.localPosition = pos;
		UIPanel clip = panel.GetComponent<UIPanel>();
		if (clip != null) clip.clipRange -= new Vector4(delta.x, delta.y, 0, 0);
	}
}

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	void OnPress(bool pressed)
	{
		if (enabled && draggablePanel != null) draggablePanel.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (enabled && draggablePanel != null) draggablePanel.Drag(delta);
	}
}
