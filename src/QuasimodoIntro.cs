/*
 * Holds an intro character as a static Instance. Start fires the PatrzyGora trigger when that
 * inspector flag is set, and SiadWestchnienieEvent fires the SiadWestchnienie trigger for
 * CameraManager.
 */
using UnityEngine;

public class QuasimodoIntro : MonoBehaviour {

    private static QuasimodoIntro _Instance;

    public static QuasimodoIntro Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<QuasimodoIntro>();
            }
            return _Instance;
        }
    }

    private void Awake()
    {
        if (_Instance == null)
        {
            _Instance = this;
        }
        else if (this != _Instance)
        {
            Destroy(this.gameObject);
        }
    }

	public bool  PatrzyGora;
	Animator animator;

	void Start () {
		animator = GetComponent<Animator> ();

		if (PatrzyGora) {
			animator.SetTrigger ("PatrzyGora");
		}
	}

	public void SiadWestchnienieEvent(){
            // Relies on Start having assigned animator first.
            animator.SetTrigger("SiadWestchnienie");
    }
}
