using UnityEngine;

/// <summary>
/// The minigame's start button: its click starts the round and the button goes away.
/// </summary>
public class StartMinigameButton : MonoBehaviour
{
    public delegate void startMinigame();
    public static event startMinigame onStartMinigame;

    public void OnClick()
    {
        if (onStartMinigame != null)
        {
            onStartMinigame();
        }

        gameObject.SetActive(false);
    }
}
