using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the door clips that RoomController picks from at random for rooms placed under this
/// object.
/// </summary>
public class DoorSoundManager : MonoBehaviour {

    public List<AudioClip> doorSounds;
}
