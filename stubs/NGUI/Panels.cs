// Stand-in for NGUI's panels: UIPanel (clipping and alpha), UIGrid (stacks its children in a column),
// SpringPanel (glides a panel to a spot), UIDraggablePanel with this game's paging or kept within
// its rows, and UIDragPanelContents, which passes presses and drags on a child to its draggable panel.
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
/// A panel that follows the finger along the axes of scale. With pages (the level map) it rests on
/// pages of pageWidth: dragging past a third of a page and letting go turns to the next or previous
/// page. Without, it springs back on release so its colliders fill the view: the first can't rest
/// past the view's top (or left), nor the last short of its bottom (or right).
/// </summary>
public class UIDraggablePanel : MonoBehaviour
{
	public delegate void OnDragFinished();

	public Vector3 scale = Vector3.one;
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
		if (pageCount > 1)
		{
			int page = index;
			if (dragged < -pageWidth / 3) page++;
			else if (dragged > pageWidth / 3) page--;
			currentIndex = Mathf.Clamp(page, 0, pageCount - 1) + 1;
			SpringToCurrentIndex();
		}
		else RestrictWithinColliders();
		if (onDragFinished != null) onDragFinished();
	}

	public void Drag(Vector2 delta)
	{
		if (!pressed) Press(true);
		// Pixels become the parent's units, so the contents stay under the finger on any screen.
		Vector3 parent = transform.parent != null ? transform.parent.lossyScale : Vector3.one;
		MoveTo(transform, transform.localPosition + Vector3.Scale(new Vector3(delta.x / parent.x, delta.y / parent.y, 0), scale));
	}

	void RestrictWithinColliders()
	{
		Vector4 clip = GetComponent<UIPanel>().clipRange;
		Vector3 min = Vector3.one * float.MaxValue, max = -min;
		foreach (Collider row in GetComponentsInChildren<Collider>())
		{
			min = Vector3.Min(min, transform.InverseTransformPoint(row.bounds.min));
			max = Vector3.Max(max, transform.InverseTransformPoint(row.bounds.max));
		}
		if (min.x > max.x) return;
		Vector3 offset = new Vector3(
			scale.x == 0 ? 0 : System.Math.Min(clip.x - clip.z / 2 - min.x, System.Math.Max(0, clip.x + clip.z / 2 - max.x)),
			scale.y == 0 ? 0 : System.Math.Max(clip.y + clip.w / 2 - max.y, System.Math.Min(0, clip.y - clip.w / 2 - min.y)), 0);
		SpringPanel.Begin(gameObject, transform.localPosition + offset, 13f);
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
	/// <summary>The panel to drag; when unset, the nearest one above this object.</summary>
	public UIDraggablePanel draggablePanel;

	void OnPress(bool pressed)
	{
		if (Passes()) draggablePanel.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (Passes()) draggablePanel.Drag(delta);
	}

	bool Passes()
	{
		for (Transform t = transform.parent; draggablePanel == null && t != null; t = t.parent) draggablePanel = t.GetComponent<UIDraggablePanel>();
		return enabled && draggablePanel != null;
	}
}
