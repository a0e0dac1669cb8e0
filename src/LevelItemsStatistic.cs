using UnityEngine;

/// <summary>
/// The level's item statistics window; Item only checks whether it is open.
/// </summary>
public class LevelItemsStatistic : MonoBehaviour
{
}
