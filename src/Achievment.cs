/*
 * Serializable record of one achievement: ID, display name, progress toward a target count,
 * completion flags and reward.
 */
using UnityEngine;

[System.Serializable]
public class Achievment
{    
    public string achID;
    public string nameAch;
    public string imageAchName;
    public string descriptionAch;
    public int totalCount;
    public int currentCount;
    public bool achComplete;
    public bool achCollect;
    public int reweard;
}
