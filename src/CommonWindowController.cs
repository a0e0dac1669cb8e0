/*
 * Shows or hides the window by switching its GameObject's active state on and off.
 */
using UnityEngine;
using DG.Tweening;

public class CommonWindowController : MonoBehaviour 
{
    [SerializeField]
	public bool HideOnStart;
 
	float _TimeScale = 1f;

	public void ShowWindow()
	{
        gameObject.SetActive(true);
    }

	public void HideWindowWithoutTimeScale()
	{
        gameObject.SetActive(false);
    }
}
