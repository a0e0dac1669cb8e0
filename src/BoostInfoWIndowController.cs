/*
 * Shows, hides or destroys the object it sits on as an info window; it starts hidden, and showing
 * or destroying plays the click sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoostInfoWIndowController : MonoBehaviour {

    // Use this for initialization
    void Start () {
        HideWindow();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ShowWindow()
    {
        Gameplay.Instance.PlayClickSound();
        gameObject.SetActive(true);
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
    }

    public void DestroyWindow()
    {
        Gameplay.Instance.PlayClickSound();
        Destroy(gameObject);
    }
}
