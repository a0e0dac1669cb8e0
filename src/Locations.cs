/*
 * Holds only the LocationsTypes enum, whose sole value is Castle.
 */
using UnityEngine;

public class Locations : MonoBehaviour
{
    public enum LocationsTypes
    {
        Castle
    }
}
