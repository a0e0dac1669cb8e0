using System;
using UnityEngine;

public class StartMinigameButton : MonoBehaviour
{
    public static event Action onStartMinigame;

    public void OnClick()
    {
        if (onStartMinigame != null)
        {
            onStartMinigame();
        }
    }
}
