using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One stage of a level: its round length in seconds and the guest prefabs GuestQueue spawns.
/// </summary>
[System.Serializable]
public class LevelStage
{
    public float LevelTime;
    public List<LevelStageGuest> Guests = new List<LevelStageGuest>();
}

/// <summary>
/// A guest prefab entry of a LevelStage.
/// </summary>
[System.Serializable]
public class LevelStageGuest
{
    public GameObject Guest;
}
