/*
 * Shows and hides an options panel by activating or deactivating its own GameObject, starting
 * hidden once Start runs. The no button closes the panel and plays a click sound.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class OptionWindowController : MonoBehaviour
{
	[SerializeField]
	private GameObject noButton;


	[SerializeField]
	private AudioSource clickSound;

	// Use this for initialization
	void Awake()
	{
		noButton.GetComponent<Button>().onClick.AddListener(() =>
		{
			HideWindow();
		});
		noButton.GetComponent<Button>().onClick.AddListener(() =>
		{
			PlayClickSound();
		});
	}

	void Start()
	{
		HideWindow();
	}

	public void HideWindow()
	{
		gameObject.SetActive(false);
	}

	public void ShowWindow()
	{
		gameObject.SetActive(true);
	}

	public void PlayClickSound()
	{
		GameObject clickSE = GameObject.Find("SoundEffect");
		// The sound comes from the first source found: a scene object named "SoundEffect", then
		// the Gameplay singleton, then the local AudioSource.
		if (clickSE)
		{
			clickSE.GetComponent<AudioSource>().Play();
		}
		else if (Gameplay.Instance != null)
		{
			Gameplay.Instance.PlayClickSound();
		}
		else
		{
			clickSound.Play();
		}
	}
}
