using UnityEngine;

/// <summary>
/// The play button that ends the shop phase and starts the round.
/// </summary>
public class PlayButton : MonoBehaviour
{
    public delegate void playButtonClick();
    public static event playButtonClick onPlayButtonClick;

    public void OnClick()
    {
        if (onPlayButtonClick != null)
        {
            onPlayButtonClick();
        }

        // In the first two games BoostWindow starts the round from its own handler.
        if (!Gameplay.Instance.FirstGame && !Gameplay.Instance.SecondGame)
        {
            Gameplay.Instance.StartGameMode();
        }
    }
}
