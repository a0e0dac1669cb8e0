using System;
using UnityEngine;

/// <summary>
/// The play button that ends the shop phase and starts the round.
/// </summary>
public class PlayButton : MonoBehaviour
{
    public static event Action onPlayButtonClick;

    public void OnClick()
    {
        // BoostWindow starts the round from its own handler while it is subscribed (games 0 and 1,
        // BoostWindow.cs:13); in every other case the round is started here.
        bool startedByBoostWindow = IsBoostWindowSubscribed();

        if (onPlayButtonClick != null)
        {
            onPlayButtonClick();
        }

        if (!startedByBoostWindow && Gameplay.Instance != null)
        {
            Gameplay.Instance.StartGameMode();
        }
    }

    private static bool IsBoostWindowSubscribed()
    {
        if (onPlayButtonClick == null)
        {
            return false;
        }

        foreach (Delegate handler in onPlayButtonClick.GetInvocationList())
        {
            if (handler.Target is BoostWindow)
            {
                return true;
            }
        }

        return false;
    }
}
