/*
 * Draws a red tube between two points and hides it after a delay. Show turns the tube on and
 * restarts the timer; Hide only marks it for hiding, which Update carries out once the timer
 * reaches timeToDisable.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseAim : BaseObject
{

    TubeRenderer tube;
    float timeToDisable = 0.2f;
    float curTime;
    float radius = .2f;
    Color color = Color.red;
    bool isActive;
    bool disable;



    void Start()
    {
        tube = GetComponent<TubeRenderer>();
        tube.enabled = false;
        Show(Vector3.zero, Vector3.one);

    }

    public void Show(Vector3 point1, Vector3 point2)
    {
        tube.enabled = true;
        if (this.renderer != null)
        {
            this.renderer.enabled = true;
        }
        List<Vector3> points = new List<Vector3>();
        points.Add(point1);
        points.Add(point2);

        tube.SetPoints(points, radius, color);
        isActive = true;
        curTime = 0;
    }

    public void Hide()
    {
        if (!disable)
        {
            disable = true;
        }
    }

    void Update()
    {
        if (isActive)
        {
            curTime += Time.deltaTime;
            // Both conditions must hold, so a Hide made 0.05 s after Show takes effect at 0.2 s,
            // and without Hide the tube stays on.
            if (curTime >= timeToDisable && disable)
            {
                disable = false;
                isActive = false;
                tube.enabled = false;
                this.renderer.enabled = false;
            }
        }
    }
}
