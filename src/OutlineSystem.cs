using UnityEngine;

/// <summary>
/// Stands in for the camera's outline image effect (a third-party asset): it keeps the colour and
/// layer mask the shop items set and draws nothing.
/// </summary>
public class OutlineSystem : MonoBehaviour
{
    public Color outlineColor = Color.white;
    public int outlineLayer;
}
