/*
 * Sets Unity's global cursor visibility on request, and stores a flag that the minigame
 * controllers set or clear as their game states change.
 */
using UnityEngine;

public class CursorVisible : MonoBehaviour
{
    private bool block = false;

    private void Start()
    { }

    private void OnMouseEnter()
    { }

    private void OnMouseExit()
    { }

    public void ShowCursor()
    {
        Cursor.visible = true;
    }

    public void HideCursor()
    {
        Cursor.visible = false;
    }

    public void BlockHidingCursor(bool blocked)
    {
        block = blocked;
    }
}
