using UnityEngine;

/// <summary>
/// The window offering micropayments when the player is short of money.
/// </summary>
public class NotEnoughCashWIndowController : MonoBehaviour
{
    public void ShowWindow()
    {
        gameObject.SetActive(true);
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
    }
}
