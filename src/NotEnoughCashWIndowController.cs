using UnityEngine;

/// <summary>
/// The window offering micropayments when the player is short of money. It sits on its canvas,
/// which stays active so FindObjectOfType finds it, and shows or hides the window, its first child.
/// </summary>
public class NotEnoughCashWIndowController : MonoBehaviour
{
    public void ShowWindow()
    {
        transform.GetChild(0).gameObject.SetActive(true);
    }

    public void HideWindow()
    {
        transform.GetChild(0).gameObject.SetActive(false);
    }
}
