using UnityEngine;
using System.Collections.Generic;
public class DragonAim : BaseObject 
{
    #region локальные переменные
    private Vector3 rotationVector = new Vector3(0, 0, 0);
    #endregion
	
	#region  публичные переменные
	public List<UISprite> sights;
	public Vector3 targetPoint;

	private int count;
	private float deltaAlpha = 0.03f;
	private float timeBetween = 0.01f;
	private float minAlpha;
	private float curTime;

	#endregion
	
	#region  публичные методы
	private void Start()
	{
		count = sights.Count;
		// Sight i starts at 1 − (i+1)·deltaAlpha, so the sights fade in steps of 0.03. When one
		// reaches full alpha, it wraps back to minAlpha, one step below the last sight, which
		// makes the fade appear to travel along the sights.
		minAlpha = 1 - count * deltaAlpha;
		for(int i = 0; i < count; i++)
		{
			sights[i].alpha = 1 - (i + 1) * deltaAlpha;
		}
	}
	
	public void SetPoints(Vector3 startPoint, Vector3 endPoint)
	{
		targetPoint = endPoint;
		targetPoint.y = 0;
		
		// Atan2 is given (dx, dy), which measures the angle from the y axis; negating it and
		// adding 90 turns it into an angle from the x axis in degrees.
		rotationVector.z = -Mathf.Atan2(endPoint.x - startPoint.x, endPoint.y - startPoint.y) * 180 / Mathf.PI + 90;
		transform.rotation = Quaternion.Euler(rotationVector);
	}

	private void Update()
	{
		curTime += Time.deltaTime;

		if(curTime >= timeBetween)
		{
			curTime = 0;
			for(int i = 0; i < count; i++)
			{
				sights[i].alpha += deltaAlpha;
				if(sights[i].alpha >= 1)
				{
					sights[i].alpha = minAlpha;
				}
			}
		}
	}
	#endregion

}
