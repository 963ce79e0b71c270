using UnityEngine;

/// <summary>
/// Moves the object on x from startX toward endX by speed each frame; at the end it starts over when
/// looping, else it is destroyed.
/// </summary>
public class MoveLooping : MonoBehaviour
{
	public float startX;
	public float endX;
	public float speed;
	public bool isLooping;

	void Start()
	{
		SetX(startX);
	}

	void Update()
	{
		float x = transform.localPosition.x + speed;
		// The end is passed when x has gone beyond endX in the direction of travel.
		if ((x - endX) * (startX - endX) <= 0)
		{
			if (isLooping)
			{
				x = startX;
			}
			else
			{
				Destroy(gameObject);
				return;
			}
		}
		SetX(x);
	}

	void SetX(float x)
	{
		transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
	}
}
