/*
 * Singleton holding left, right and center point transforms. In Awake it copies each one's world
 * position into the matching Vector3 list. An instance that wakes while runtime is already set
 * destroys itself at once. The positions are read only once, so moving a point transform afterward
 * does not change the lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetPointStorage : BaseObject
{
    public static PetPointStorage runtime;
    public List<Transform> leftPoints;
    public List<Transform> rightPoints;
    public List<Transform> centerPoints;

    [HideInInspector]
    public List<Vector3> leftPositionPoints = new List<Vector3>();
    [HideInInspector]
    public List<Vector3> rightPositionPoints = new List<Vector3>();
    [HideInInspector]
    public List<Vector3> centerPositionPoints = new List<Vector3>();

    void Awake()
    {
        if (runtime != null)
        {
            DestroyImmediate(gameObject);
            return;
        }
        runtime = this;
        foreach (Transform t in leftPoints)
        {
            leftPositionPoints.Add(t.position);
        }
        foreach (Transform t in rightPoints)
        {
            rightPositionPoints.Add(t.position);
        }
        foreach (Transform t in centerPoints)
        {
            centerPositionPoints.Add(t.position);
        }
    }
}
