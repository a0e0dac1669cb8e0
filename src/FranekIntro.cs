/*
 * Holds an intro character as a static Instance, which CameraManager deactivates. On Start it
 * fires the animator trigger PatrzyGora when the inspector flag of the same name is set.
 */
using UnityEngine;

public class FranekIntro : MonoBehaviour {

    private static FranekIntro _Instance;

    public static FranekIntro Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<FranekIntro>();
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

    public  bool  PatrzyGora;
	Animator animator;

	void Start () {
		// The trigger fires once, in Start, so later changes to the flag have no effect.
		animator = GetComponent<Animator> ();

		if (PatrzyGora) {
			animator.SetTrigger ("PatrzyGora");
		}
	}

	void Update () {
		
	}
}
