/*
 * Draws a vampire roar as a line of rings running from baseCircle toward a point near the pet,
 * then takes them back. Each deltaTime a clone is placed deltaX further along the direction and
 * made 10% larger. Once a ring comes within about 4.47 units of the end point (squared 20), each
 * tick hides the oldest ring instead, and the effect destroys itself when no rings remain.
 */
using UnityEngine;
using System.Collections.Generic;

//Скрипт вампирьего рыка
public class VampireDebuffEffect : BaseObject 
{
	public MobDirection dir;
	public Transform baseCircle;
	public float deltaTime = 0.5f;
	public float deltaX = 3f;

	private float curDeltaTime;
	private Vector3 direction;
	private Vector3 endPoint;
	private List<Transform> circles = new List<Transform>();
	private bool forward = true;

	void Start()
	{
		circles.Add(baseCircle);

		// The roar aims at a point 10 units above the pet, 7 units back on the vampire's side, so
		// the rings stop short of the pet.
		endPoint = BasePet.runtime.transform.position + new Vector3((dir == MobDirection.Left ? 7 : -7), 10f, 0);
		direction = endPoint - baseCircle.position;
		direction.Normalize();
		baseCircle.LookAt (endPoint);
	}

	void Update () 
	{
		curDeltaTime+=Time.deltaTime;
		if(curDeltaTime >= deltaTime)
		{
			if(forward)
			{
				Transform circle = Instantiate(baseCircle) as Transform;
				circle.parent = this.transform;
				circle.position = circles[circles.Count-1].position + direction * deltaX;
				circle.localScale = 1.1f * circles[circles.Count-1].localScale;
				circles.Add(circle);

				curDeltaTime = 0;
				if((circle.position - endPoint).sqrMagnitude<=20f)
				{
					forward = false;
					// Setting the timer to deltaTime makes the first removal happen on the next
					// frame.
					curDeltaTime = deltaTime;
				}
			}
			else
			{
				circles[0].gameObject.SetActive(false);
				circles.RemoveAt(0);

				curDeltaTime = 0;
				if(circles.Count==0)
				{
					Destroy(this.gameObject);
				}
			}
		}
	}
}
