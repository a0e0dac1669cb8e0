using UnityEngine;

/// <summary>
/// Raises the static StairEnter and StairExit events when a collider on layer 10 enters or leaves
/// this trigger. Subscribers are not told which object crossed or which trigger fired. The null
/// checks skip the call when nobody is subscribed.
/// </summary>
public class EventTrigger : MonoBehaviour {

    public delegate void newStairsEnter();
    public delegate void newStairsExit();

    public static event newStairsEnter StairEnter;
    public static event newStairsExit StairExit;

    void OnTriggerEnter(Collider other)
    {
        if (StairEnter != null && other.gameObject.layer == 10)
        {
            StairEnter();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (StairExit != null && other.gameObject.layer == 10)
        {
            StairExit();
        }
    }
}
