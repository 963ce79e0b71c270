/*
 * Holds a level's gold count, 1 by default, and a list of LevelSW entries created by name in the
 * constructor for Cobble, Mine, Lightning, Airstrike, Slow, Freeze, Wall and Repair.
 */
using UnityEngine;

public class LevelInfo : BaseObject
{
    public int goldCount;
    public System.Collections.Generic.List<SpawnController.LevelSW> levelSW;
    public LevelInfo()
    {
        goldCount = 1;
        levelSW = new System.Collections.Generic.List<SpawnController.LevelSW>()
        {
            new SpawnController.LevelSW("Cobble"),
            new SpawnController.LevelSW("Mine"),
            new SpawnController.LevelSW("Lightning"),
            new SpawnController.LevelSW("Airstrike"),
            new SpawnController.LevelSW("Slow"),
            new SpawnController.LevelSW("Freeze"),
            new SpawnController.LevelSW("Wall"),
            new SpawnController.LevelSW("Repair"),
        };
    }
}
