/*
 * Spinning ring of stars on the blind effect; Enable restarts each star's alpha tween.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragonDebuffEffect : BaseObject
{
    #region локальные переменные
    private Vector3	rotationVec;
    #endregion
	
    #region  публичные переменные
    public List<Transform>	stars;
    public float			speedRotation = 1;

    private int				starsCount;
    #endregion

    #region публичные методы
    private void Start()
    {
	    starsCount = stars.Count;
	    rotationVec = new Vector3(0, speedRotation, 0);
	    for(int i = 0; i < starsCount; i++)
	    {
		    // Cos and Sin take radians, so star i sits at 15·i radians on a circle of radius 1.4.
		    stars[i].localPosition = new Vector3(1.4f * Mathf.Cos(i * 15), 0, 1.4f * Mathf.Sin(i * 15));
	    }
    }

    public void Enable()
    {
	    // starsCount is set in Start, so a call before Start does nothing.
	    for(int i = 0; i < starsCount; i++)
	    {
		    stars[i].GetComponent<TweenAlpha>().Reset();
		    stars[i].GetComponent<TweenAlpha>().enabled = true;
	    }
    }

    private void Update()
    {
	    // Both turns are per frame, not per second: the ring by speedRotation degrees about Y, and
	    // each star by 10 degrees about z.
	    transform.Rotate(rotationVec);
	    for(int i = 0; i < starsCount; i++)
	    {
		    stars[i].rotation = Quaternion.Euler(new Vector3(0, 0, stars[i].rotation.eulerAngles.z + 10));
	    }
    }
    #endregion

}
