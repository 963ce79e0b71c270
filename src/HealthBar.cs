using UnityEngine;

/// <summary>
/// A hit point bar: Life scales the foreground on x, up to baseLength at full health.
/// </summary>
public class HealthBar : MonoBehaviour
{
	public Transform foreground;
	public float baseLength = 1f;
}
