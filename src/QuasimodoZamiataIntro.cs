/*
 * Holds an intro character figure as a static Instance. It hides itself in Start, and
 * CameraManager shows or hides it through ShowQuasi and HideQuasi.
 */
using UnityEngine;

public class QuasimodoZamiataIntro : MonoBehaviour {

    private static QuasimodoZamiataIntro _Instance;

    public static QuasimodoZamiataIntro Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<QuasimodoZamiataIntro>();
            }
            return _Instance;
        }
    }

    private void Awake()
    {
        if (_Instance == null)
        {
            // Cached here because Start deactivates the object, and FindObjectOfType would then no
            // longer find it.
            _Instance = this;
        }
        else if (this != _Instance)
        {
            Destroy(this.gameObject);
        }
    }

    Animator animator;

	void Start () {
		animator = GetComponent<Animator> ();
		HideQuasi ();
	}

	public void ShowQuasi(){
		gameObject.SetActive ( true );
	}

	public void HideQuasi(){
		gameObject.SetActive ( false );
	}
}
