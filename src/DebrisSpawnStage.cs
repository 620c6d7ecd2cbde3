/*
 * A named, serializable list of spawn entries; Initialize must run before spawning so each entry's
 * lane index is set.
 */
using UnityEngine;

[System.Serializable]
public class DebrisSpawnStage
{
    public string stageName;
    public DebrisSpawn[] spawnsThisStage;


    public void Initialize()
    {
        InitSpawns();
    }

    void InitSpawns()
    {
        foreach(DebrisSpawn spawn in spawnsThisStage)
        {
            spawn.Initialize();
        }
    }
}
